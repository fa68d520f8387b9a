/*
 * Draws a GUI.Window at its snapped rect with depth 1, below depth-0 images and labels; each
 * instance takes the next id from a static counter in Awake.
 */
using UnityEngine;

namespace UIEditor.HUD
{
    internal class HUDWindow : HUDBase
    {
        public GUIContent content;
        protected int m_uid;

        protected static int m_uid_static = 0;

        private void Awake()
        {
            m_uid = m_uid_static++;
        }

        protected override void OnGUI()
        {
            base.OnGUI();
            GUI.skin = GuiSkin;

            if (!m_visibility)
                return;

            GUI.depth = 1;
            GUI.Window(m_uid, GetRect(), fillWindow, content);
        }

        protected void fillWindow(int uid)
        {
        }
    }
}
