// The host's player: starts the engine stand-in on a data folder, runs frames and carries out the commands
// key, tap, swipe, call, wait, pause, resume, quit, ad click and show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Drives the engine for the whole run; once Ended is set, Execute ignores every further line.
    /// </summary>
    public class GameHost
    {
        public const int Seed = 12345;
        public bool Ended { get; private set; }

        /// <summary>
        /// Resets the engine with the fixed Seed, registers the scene builders, loads scene 0
        /// (previewer or splash) and runs one 1/30 s frame before any command is read.
        /// </summary>
        public GameHost(string dataDir, int width = 720, int height = 1280, bool previewer = false)
        {
            Engine.Reset(Path.GetFullPath(dataDir), AssetsFolder(), width, height, Seed);
            Scenes.Register(previewer);
            Engine.LoadScene(0);
            Engine.Frame(1f / 30f);
        }

        /// <summary>The game's shipped data (Resources, Raw): src/Assets, found from the program's folder up.</summary>
        public static string AssetsFolder()
        {
            // Stops at the first ancestor that holds src/Assets; past the root it falls back to
            // src/Assets under the current directory.
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "src", "Assets")))
                    return Path.Combine(dir.FullName, "src", "Assets");
            return Path.GetFullPath(Path.Combine("src", "Assets"));
        }

        static void Frame() { Engine.Frame(1f / 30f); }

        public void Execute(string line)
        {
            // Runs of spaces collapse, so "tap  10   20" gives tap, 10, 20; a command missing an
            // argument throws when it reads a[1] or beyond.
            var a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#") || Ended) return;
            switch (a[0])
            {
                case "key":
                    // The parse is case-sensitive; the key is held for one frame and released on
                    // the next.
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1]);
                    Input.SetKey(key, true); Frame();
                    Input.SetKey(key, false); Frame();
                    break;
                case "tap":
                    var p = new Vector3(F(a[1]), F(a[2]), 0);
                    Input.SetMouse(0, true, p); Frame();
                    Input.SetMouse(0, false, p); Frame();
                    break;
                case "swipe":
                    Vector3 from = new Vector3(F(a[1]), F(a[2]), 0), to = new Vector3(F(a[3]), F(a[4]), 0);
                    Input.SetMouse(0, true, from); Frame();
                    // Seven frames in all: press, five moves at fifths of the way, release. From
                    // (0,0) to (100,0) the moves land at x = 20, 40, 60, 80, 100.
                    for (int i = 1; i <= 5; i++) { Input.SetMouse(0, true, from + (to - from) * (i / 5f)); Frame(); }
                    Input.SetMouse(0, false, to); Frame();
                    break;
                // Words after the method name rejoin as one string, so "call X M a b" passes "a
                // b".
                case "call": Call(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); Frame(); break;
                case "wait": Engine.Run(F(a[1])); break;
                case "pause": Engine.Focus(false); Engine.Pause(true); Frame(); break;
                case "resume": Engine.Pause(false); Engine.Focus(true); Frame(); break;
                case "quit": Engine.Quit(); Ended = true; break;
                // Only sets the flag; no frame runs here.
                case "ad": AdTest.ClickNext = true; break;
                case "show": Console.Write(Show()); break;
                default: Console.WriteLine("unknown command: " + a[0]); break;
            }
            // A quit the game asked for during this command ends the host too, which stops
            // Program's read loop.
            if (Engine.QuitRequested && !Ended) { Engine.Quit(); Ended = true; }
        }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>Calls a public method on the named object's components, as a wired UI button would.</summary>
        static void Call(string objectName, string method, string arg)
        {
            // Falls back to the engine's live objects when GameObject.Find returns null.
            var go = GameObject.Find(objectName) ?? Engine.Live().FirstOrDefault(g => g.name == objectName);
            if (go == null) { Console.WriteLine("no object " + objectName); return; }
            foreach (var c in go.GetComponents<Component>())
            {
                // Takes the first public instance method of that name with no parameter, or with
                // one when an argument was given; only the first component that has one is called.
                var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null) continue;
                object[] args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
                // An exception inside the method goes to Engine.Errors and the log instead of
                // ending the host.
                try { m.Invoke(c, args); }
                catch (TargetInvocationException e) { Engine.Errors.Add(e.InnerException); Debug.LogException(e.InnerException); }
                return;
            }
            Console.WriteLine("no method " + method + " on " + objectName);
        }
        static object Convert(string s, Type t)
        {
            // "3" for an int parameter becomes 3 through ChangeType; a GameObject parameter takes
            // the object found by that name.
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(GameObject)) return GameObject.Find(s);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        public string Show() { return Screenshot.Print(); }
    }
}
