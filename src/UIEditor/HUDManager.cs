/*
 * A base for HUD menus whose widgets are HUDBase components on the same GameObject, found by UIN.
 * Widgets report events to virtual handlers that do nothing here and that subclasses override.
 * Managers nest through the transform hierarchy.
 */
using System.Linq;
using UnityEngine;
using UIEditor.IO;

namespace UIEditor
{
	namespace HUD
	{
		internal abstract class HUDManager : MonoBehaviour 
		{		
		
			/// <summary>
			/// Returns null when no widget has that UIN.
			/// </summary>
			public HUDBase GetGUIBase( string uin ) { return transform.GetComponents<HUDBase>().FirstOrDefault( guiBase => guiBase.UIN == uin ); }
		
			protected HUDManager GetParentManager() 
			{ 
				Transform parent = transform.parent;
				if( null == parent ) return null;		
				return parent.GetComponent<HUDManager>();
			}
	
			public virtual void Button( HUDButton button ) { }
			public virtual void Label( string uin, string text ) { }
			public virtual void SelectionGrid(string name, int index ) { }
			public virtual void TextField(HUDTextField textField) { }
			public virtual void Toggle( HUDToggle toggle ) { }
			public virtual void Toolbar( string name, int index ) { }
			
			protected void ShowAll( bool bShow )
			{
				foreach( HUDBase guiBase in transform.GetComponents<HUDBase>() ) guiBase.m_visibility = bShow;
			}
		}
	}
}
