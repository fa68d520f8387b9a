/*
 * Decides platform facts once in a static constructor and exposes them, with screen measures, as
 * read-only static properties. The editor flag is fixed when the type initialises. ScreenSize,
 * ScreenDiagonal and GuiMatrix are recomputed on every read, so the size follows changes to the
 * game view. Retina is fixed at 1, which makes GuiMatrix a unit scale.
 */
using UnityEngine;

namespace UIEditor.ID
{
    public class Defines
    {
        public const string BUNDLE_VERSION = "_1_0";
    }

    public static class Setup
    {
        static readonly bool _isEditor;
        static readonly int _retina;

        static Setup()
        {
            _retina = 1;
            // Desktop editors and players, and any platform not listed, count as editor; only
            // iPhone and Android players clear the flag.
            switch (UnityEngine.Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                    _isEditor = true;
                    break;
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    _isEditor = false;
                    break;
                default:
                    _isEditor = true;
                    break;
            }
        }

        public static bool IsEditor
        {
            get { return _isEditor; }
        }

        public static int Retina
        {
            get { return _retina; }
        }

        public static Vector2 ScreenSize
        {
            get { return GetMainGameViewSize(); }
        }
        /// <summary>
        /// The length of the size vector; for an 800 by 600 view it is 1000.
        /// </summary>
        public static float ScreenDiagonal
        {
            get { return GetScreenDiagonal(); }
        }
        public static Matrix4x4 GuiMatrix
        {
            get { return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Retina, Retina, 1.0f)); }
        }

        private static Vector2 GetMainGameViewSize()
        {
            // Reads the editor's game view size by reflection. Type.GetType returns null when the
            // UnityEditor assembly is not loaded, as in a player, where the screen size is used.
            System.Type T = System.Type.GetType("UnityEditor.GameView,UnityEditor");
            if (T == null)
                return new Vector2(Screen.width, Screen.height);
            // Looks up a non-public static editor method by reflection; its boxed result is
            // unboxed to Vector2 below.
            System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView",System.Reflection.BindingFlags.Static|System.Reflection.BindingFlags.NonPublic);
            System.Object Res = GetSizeOfMainGameView.Invoke(null,null);
            return (Vector2)Res;
        }
        private static float GetScreenDiagonal()
        {
            return ScreenSize.magnitude;
        }
    }
}
