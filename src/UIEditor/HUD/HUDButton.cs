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
            // GUI rects have y growing downward, while screen points have y growing upward, so the
            // rect is flipped. Example: with Screen.height 800 and a rect at y 100, height 50, the
            // tested rect starts at y 650.
            return new Rect(m_itemRect.x, Screen.height - m_itemRect.y - m_itemRect.height, m_itemRect.width, m_itemRect.height).Contains(point);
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
