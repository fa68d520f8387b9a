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
            Camera();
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

        /// <summary>Gives each empty inspector reference (Text, Image, Button, RectTransform, GameObject, Sprite)
        /// a fresh child object named after the field, as the scene file would hold it.</summary>
        public static T Fill<T>(T c) where T : Component
        {
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    var cur = f.GetValue(c) as UnityEngine.Object;
                    if (cur != null) continue;
                    object value = null;
                    var ft = f.FieldType;
                    if (ft == typeof(GameObject)) value = Child(c.gameObject, f.Name);
                    else if (ft == typeof(RectTransform)) value = Child(c.gameObject, f.Name).transform;
                    else if (ft == typeof(Sprite)) value = new Sprite { name = f.Name };
                    else if (ft == typeof(Text) || ft == typeof(Image) || ft == typeof(Button)) value = Child(c.gameObject, f.Name).AddComponent(ft);
                    if (value != null) f.SetValue(c, value);
                }
            return c;
        }
    }
}
