// The scenes the Unity player would load from its scene files, built by build index:
// 0 splash (splashScreen), 1 loading (loading), 2 the game.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        public static void Register(bool previewer)
        {
            Engine.RegisterScene(0, previewer ? (Action)Previewer : Splash);
            Engine.RegisterScene(1, Loading);
            Engine.RegisterScene(2, GameScene.Build);
            GameScene.RegisterAssets();
        }

        static void Splash()
        {
            Camera();
            new GameObject("splashScreen").AddComponent<splashScreen>();
        }

        static void Loading()
        {
            Camera();
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            var l = Fill(Child(canvas, "loading").AddComponent<loading>());
            l.LoadPanel.sizeDelta = new Vector2(600, 40);
            l.LoadProgress.sizeDelta = new Vector2(0, 40);
        }

        static void Previewer()
        {
            PreviewerScene.Build();
        }

        public static Camera Camera()
        {
            var cam = new GameObject("Main Camera").AddComponent<Camera>();
            cam.tag = "MainCamera";
            cam.orthographicSize = 6.4f;
            cam.transform.position = new Vector3(0, 0, -10);
            return cam;
        }

        public static GameObject Child(GameObject parent, string name, bool rect = true)
        {
            var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>Gives each empty inspector reference (Text, Image, Button, RectTransform, GameObject, Sprite, or a
        /// game component of the given types) a fresh child object named after the field, as the scene file would hold it.
        /// Those objects carry an Animation (images an Animator, plain objects an Image) for the clips the code plays on them.</summary>
        public static T Fill<T>(T c, params Type[] gameTypes) where T : Component { return Fill(c, new string[0], gameTypes); }
        /// <summary>The same, leaving the named fields empty.</summary>
        public static T Fill<T>(T c, string[] leaveEmpty, params Type[] gameTypes) where T : Component
        {
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || leaveEmpty.Contains(f.Name)) continue;
                    if (f.GetValue(c) is UnityEngine.Object cur && cur != null) continue;
                    var ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(Sprite)) value = new Sprite { name = f.Name };
                    else if (ft == typeof(GameObject) || ft == typeof(RectTransform) || (ft.Assembly == typeof(Component).Assembly && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Transform) || gameTypes.Contains(ft)))
                    {
                        var go = Child(c.gameObject, f.Name);
                        go.AddComponent<Animation>();
                        value = ft == typeof(GameObject) ? go : ft == typeof(RectTransform) ? (object)go.transform : go.AddComponent(ft);
                        if (ft == typeof(Image)) go.AddComponent<Animator>();
                        if (ft == typeof(GameObject) || ft == typeof(RectTransform)) go.AddComponent<Image>();
                    }
                    if (value != null) f.SetValue(c, value);
                }
            return c;
        }
    }
}
