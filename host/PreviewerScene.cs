// Scene 0 with --previewer: the layout previewer's scene as its scene file would hold it. The camera shows one
// world unit a pixel (orthographicSize = height / 2, as ViewManager's notes ask of the cameras); "MainObject"
// holds TestView, UIEditor.IO.Loader, HUDLoadMenu with the window and list it fills, and DebugInfo.
using System.IO;
using System.Reflection;
using UIEditor;
using UIEditor.HUD;
using UIEditor.IO;
using UIEditor.Util;
using UnityEngine;

namespace Host
{
    public static class PreviewerScene
    {
        public static void Build()
        {
            Scenes.Camera().orthographicSize = Screen.height / 2f;
            var main = new GameObject("MainObject");
            var test = main.AddComponent<TestView>();
            main.AddComponent<Loader>();
            main.AddComponent<HUDLoadMenu>();
            var window = main.AddComponent<HUDWindow>();
            window.UIN = "LoadMenuWindow";
            window.content = new GUIContent();
            window.m_itemRect = new Rect(0, 0, 300, 400);
            window.m_snapHorizon = HUDBase.ESnapHorizon.Center;
            window.m_snapVertical = HUDBase.ESnapVertical.Middle;
            main.AddComponent<HUDSelectionGrid>().UIN = "selectionDirectoryLoad";
            typeof(TestView).GetField("dInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(test, main.AddComponent<DebugInfo>());

            // The app's layouts are copied into the sandbox's Schemes folder, where the file browser opens.
            foreach (var file in Directory.GetFiles(Path.Combine(Application.dataPath, "Resources", "UI"), "*.xml"))
                Finder.WriteData(Path.Combine(Finder.SandboxPath, "Schemes"), Path.GetFileName(file), File.ReadAllBytes(file));
        }
    }
}
