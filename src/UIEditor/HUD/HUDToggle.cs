/*
 * Draws a labelled toggle when visible, keeps its on/off state in the private m_bToggle, and
 * passes itself to the GUI manager's Toggle whenever GUI.changed is set.
 */
using UnityEngine;

namespace UIEditor.HUD
{
    internal class HUDToggle : HUDBase
    {
        public string content = string.Empty;

        private bool m_bToggle = false;

        protected override void OnGUI()
        {
            base.OnGUI();
            GUI.skin = GuiSkin;
            if (!m_visibility)
                return;

            GUI.depth = 0;
            m_bToggle = GUI.Toggle(GetRect(), m_bToggle, content);

            if (GUI.changed)
                GetGUIManager().Toggle(this);
        }
    }
}
