using System;
using System.Linq;
using UnityEngine;

namespace UIEditor.HUD
{
    /// <summary>
    /// Clickable button that can also hit-test points given in screen coordinates.
    /// </summary>
    class HUDButton : HUDBase
    {
        public GUIContent content = new GUIContent();

        public bool Contains(Vector2 point)
        {
            // The rect is where the button is drawn, scaled by Retina as the GUI matrix does. GUI
            // rects have y growing downward, while screen points have y growing upward, so the
            // rect is flipped. Example: with Screen.height 800 and a rect at y 100, height 50, the
            // tested rect starts at y 650.
            Rect rect = GetRect();
            return new Rect(rect.x * ID.Setup.Retina, Screen.height - (rect.y + rect.height) * ID.Setup.Retina, rect.width * ID.Setup.Retina, rect.height * ID.Setup.Retina).Contains(point);
        }

        protected override void OnGUI()
        {
            base.OnGUI();
            GUI.skin = GuiSkin;
            if (!m_visibility)
                return;

            GUI.depth = 0;
            if (GUI.Button(GetRect(), content))
                GetGUIManager().Button(this);
        }
    }
}
