/*
 * Draws a text field of at most m_MaxChar characters (default 8) when visible, keeps the text in
 * content, and reports to the GUI manager whenever GUI.changed is set.
 */
using UnityEngine;

namespace UIEditor.HUD
{
    internal class HUDTextField : HUDBase
    {
        public int m_MaxChar = 8;
        public string content = string.Empty;

        protected override void OnGUI()
        {
            base.OnGUI();
            GUI.skin = GuiSkin;
            if (!m_visibility)
                return;

            GUI.depth = 0;
            content = GUI.TextField(GetRect(), content, m_MaxChar);

            if (GUI.changed)
                GetGUIManager().TextField(this);
        }
    }
}
