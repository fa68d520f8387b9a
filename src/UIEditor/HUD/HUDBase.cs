/*
 * Base for immediate-mode HUD elements. Each element keeps a rect whose position is an offset from
 * the edge or centre chosen by its snap settings, and GetRect resolves it inside the nearest
 * enclosing HUDWindow, or the screen divided by Setup.Retina when there is none. Since the
 * window's own GetRect does the same, offsets nest through every window level. OnGUI sets
 * GUI.matrix from Setup before the derived classes draw: HUDImage draws a stretched texture with
 * alpha and HUDLabel draws text content.
 */
using UIEditor.Core;
using UIEditor.ID;
using UIEditor.IO;
using UIEditor.Util;
using UnityEngine;

namespace UIEditor.HUD
{
    #region Base with parser
    abstract internal class HUDBase : MonoBehaviour
    {
        #region Nested type: EDisplayType

        public enum EDisplayType
        {
            Text,
            Image
        }

        #endregion

        #region Nested type: ESnapHorizon

        public enum ESnapHorizon
        {
            Left,
            Center, 
            Right
        }

        #endregion

        #region Nested type: ESnapVertical

        public enum ESnapVertical
        {
            Top,
            Middle, 
            Bottom
        }

        #endregion

        //UID объекта
        public string m_UIN;
        public GUISkin m_guiSkin;
        public bool m_visibility = true;
        public ESnapHorizon m_snapHorizon;
        public ESnapVertical m_snapVertical;
        public Rect m_itemRect = new Rect(0, 0, 100, 50);

        public string UIN
        {
            set { m_UIN = value; }
            get { return m_UIN; }
        }

        public GUISkin GuiSkin
        {
            set { m_guiSkin = value; }
            get { return m_guiSkin; }
        }

        public HUDManager GetGUIManager()
        {
            return transform.GetComponent<HUDManager>();
        }

        protected HUDWindow GetParentWindow()
        {

            HUDWindow parentWindow = null;
            // A window starts searching at its parent so it does not find itself.
            Transform trans = this is HUDWindow ? transform.parent : transform;
            while (trans != null)
            {
                parentWindow = trans.GetComponent<HUDWindow>();
                if (parentWindow != null)
                {
                    break;
                }
                trans = trans.parent;
            }

            return parentWindow;
        }

        protected Rect GetRect()
        {
            var rect = new Rect();

            HUDWindow hud = GetParentWindow();

            // Window sizes are cast to int before use; the screen fallback is not.
            var height = (hud == null) ? Screen.height/Setup.Retina: (int)hud.m_itemRect.height;
            var width = (hud == null) ? Screen.width/Setup.Retina: (int)hud.m_itemRect.width;
            var offsetX = (hud == null) ? 0 : (int)hud.GetRect().x;
            var offsetY = (hud == null) ? 0 : (int)hud.GetRect().y;

            rect.height = m_itemRect.height;
            rect.width = m_itemRect.width;

            switch (m_snapHorizon)
            {
                case ESnapHorizon.Left:
                    rect.x = m_itemRect.x;
                    break;
                case ESnapHorizon.Right:
                    // Right snap with width 800, x -10 and item width 100 gives 690; Center with x
                    // 0 gives 400 - 50 = 350.
                    rect.x = width + m_itemRect.x - m_itemRect.width;
                    break;
                case ESnapHorizon.Center:
                    rect.x = (width*0.5f) - (m_itemRect.width*0.5f) + m_itemRect.x;
                    break;
            }

            switch (m_snapVertical)
            {
                case ESnapVertical.Top:
                    rect.y = m_itemRect.y;
                    break;
                case ESnapVertical.Bottom:
                    rect.y = height + m_itemRect.y - m_itemRect.height;
                    break;
                case ESnapVertical.Middle:
                    rect.y = (height*0.5f) - (m_itemRect.height*0.5f) + m_itemRect.y;
                    break;
            }

            // Adding the parent window's resolved origin keeps the child inside that window.
            rect.x += offsetX;
            rect.y += offsetY;

            return rect;
        }

        protected virtual void OnGUI()
        {
            GUI.matrix = Setup.GuiMatrix;
        }
    }

    internal class HUDImage : HUDBase
    {
        //texture to display
        public Texture content;

        //alpha
        public float alpha;

        protected override void OnGUI()
        {
            base.OnGUI();
            GUI.skin = GuiSkin;
            // The matrix and skin are set before the visibility check, so they change even for a
            // hidden element.
            if (!m_visibility)
                return;
            // Depth 0 draws over windows, which use depth 1.
            GUI.depth = 0;

            GUI.DrawTexture(GetRect(), content, ScaleMode.StretchToFill, true, alpha);
        }
    }

    internal class HUDLabel : HUDBase
    {
        //text to display
        public GUIContent content = new GUIContent();

        //alpha
        public float alpha;

        protected override void OnGUI()
        {
            base.OnGUI();
            GUI.skin = GuiSkin;

            if (!m_visibility)
                return;
            GUI.depth = 0;

            GUI.Label(GetRect(), content);
        }
    }
    #endregion
}
