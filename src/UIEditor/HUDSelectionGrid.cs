/*
 * Draws a Unity selection grid from content while visible, and reports the chosen index to the
 * manager returned by GetGUIManager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIEditor
{
	namespace HUD
	{	
		// it differs from unity's standard selection grid
		internal class HUDSelectionGrid : HUDBase
		{
			public GUIContent[] content;
			
			public int m_elementsInRow = 1;
			private int m_selectedNdx = 0;
			public List<string> ContentText;
			
			protected override void OnGUI()
			{
				base.OnGUI();
				
				GUI.skin = GuiSkin;
				if( false == m_visibility ) return;
				GUI.depth = 0;
				
				// The selection is kept between frames, so the grid remembers the last choice.
				m_selectedNdx = GUI.SelectionGrid( GetRect(), m_selectedNdx, content, m_elementsInRow );
				
				if( GUI.changed ) GetGUIManager().SelectionGrid( UIN, m_selectedNdx );
			}
		}
	}
}
