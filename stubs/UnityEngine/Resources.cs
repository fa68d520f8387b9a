// Stand-in for the Unity engine (Resources): Load/LoadAll answer from what the host registered; art that is not
// registered (Sprite, Texture2D, Texture, Font, Material, AudioClip) is a blank placeholder of a fixed size named after
// the asset, the same object on each load; anything else not registered (a GameObject, a TextAsset) is null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> registry = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();

        // The host's side: make is called on each load (a prefab should be made once and cached by make itself).
        public static void Register(string path, Func<Object> make) { registry[Normalize(path)] = make; }

        internal static void Clear() { registry.Clear(); blanks.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            path = Normalize(path);
            if (registry.TryGetValue(path, out var make))
            {
                var o = make();
                if (o != null && type.IsInstanceOfType(o)) return o;
                if (o is Texture2D t && type == typeof(Sprite)) return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
                return null;
            }
            return Blank(path, type);
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type type)
        {
            path = Normalize(path);
            var found = new List<Object>();
            foreach (var pair in registry.OrderBy(p => p.Key, StringComparer.OrdinalIgnoreCase))
            {
                if (path.Length > 0 && !string.Equals(pair.Key, path, StringComparison.OrdinalIgnoreCase)
                    && !pair.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase)) continue;
                var o = pair.Value();
                if (o != null && type.IsInstanceOfType(o)) found.Add(o);
            }
            return found.ToArray();
        }

        public static void UnloadAsset(Object o) { }

        static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        static Object Blank(string path, Type type)
        {
            Type made = type == typeof(Texture) ? typeof(Texture2D) : type;
            if (made != typeof(Sprite) && made != typeof(Texture2D) && made != typeof(Font) && made != typeof(Material) && made != typeof(AudioClip)) return null;
            if (blanks.TryGetValue((path, made), out var o) && o) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (made == typeof(Sprite)) o = Sprite.Blank(name);
            else if (made == typeof(Texture2D)) o = Texture2D.Blank(name);
            else if (made == typeof(Font)) o = new Font(name) { material = new Material(Shader.Find("Font")) { name = name } };
            else if (made == typeof(Material)) o = new Material(Shader.Find("Sprites/Default")) { name = name };
            else o = new AudioClip { name = name, length = 1f };
            return blanks[(path, made)] = o;
        }
    }
}
