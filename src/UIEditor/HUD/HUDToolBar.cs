/*
 * Draws a toolbar of the content entries when visible, keeps the selected index (0 at start), and
 * passes UIN with that index to the GUI manager whenever GUI.changed is set.
 */
using UnityEngine;

namespace UIEditor.HUD
{
    internal class HUDToolBar : HUDBase
    {
        public GUIContent[] content;

        private int m_selectedToolBar;

        protected override void OnGUI()
        {
            base.OnGUI();
            GUI.skin = GuiSkin;
            if (!m_visibility)
                return;

            GUI.depth = 0;
            m_selectedToolBar = GUI.Toolbar(GetRect(), m_selectedToolBar, content);

            if (GUI.changed)
                GetGUIManager().Toolbar(UIN, m_selectedToolBar);
        }
    }
}
