/*
 * A file browser that lists the subfolders and .uib/.xml files of a Schemes folder under the
 * sandbox path, then loads the file the user picks. SelectionGrid receives clicks on the list. The
 * empty first entry moves up one level, and a folder name moves down into that folder. A file name
 * is passed as a full path to the Loader or XMLLoader, and the menu is then hidden.
 * PrepareDirectoryViewer rebuilds the listing whenever the menu opens or the folder changes,
 * keeping the grid's labels and ContentText aligned index for index.
 */
using UnityEngine;
using UIEditor.IO;
using UIEditor.Util;

namespace UIEditor
{
	namespace HUD
	{
		internal class HUDLoadMenu : HUDManager 
		{
			protected string _currentDirectory = System.IO.Path.Combine( Util.Finder.SandboxPath, "Schemes" );
			
			public override void Button( HUDButton button )
			{
				switch( button.UIN )
				{
				case "closeButton": Activate( false );
					break;
				}
				
				GetParentManager().Button( button );
			}		
			
			public override void SelectionGrid(string name, int index)
			{
				switch( name )
				{
				case "selectionDirectoryLoad":
					HUDSelectionGrid selectionGrid = GetGUIBase( "selectionDirectoryLoad" ) as HUDSelectionGrid;
					// The parent entry is the only one stored as an empty string, and it sits at
					// index 0 only when not at root, so the two checks together identify it.
					if( 0 == index && true == selectionGrid.ContentText[0].Equals( string.Empty ) ) // the goto parent button
					{
						// At the filesystem root there is no parent, so the listing stays there.
						_currentDirectory = ( System.IO.Directory.GetParent( _currentDirectory ) ?? new System.IO.DirectoryInfo( _currentDirectory ) ).FullName;
					}
					else
					{
						// Picking a file also points the path at the file for a moment, for
						// example Schemes plus menu.uib gives Schemes/menu.uib, and the path is
						// set back to Schemes after loading.
						_currentDirectory = System.IO.Path.Combine( _currentDirectory, selectionGrid.ContentText[index] );
						if( true == selectionGrid.ContentText[index].Contains( ".uib" ) )
						{
                            GameObject edit = GameObject.Find("MainObject");
							Loader standardLoader = edit.GetComponent<Loader>();
                            
							standardLoader.InstantiateAssetFromFile( _currentDirectory );
							
							// Resets the path to the folder so that reopening the menu lists that
							// folder rather than a file path.
							_currentDirectory = System.IO.Directory.GetParent( _currentDirectory ).FullName; // clean it
							
							Activate( false );
							return;
						}
						else if (true == selectionGrid.ContentText[index].Contains(".xml"))
						{
							GameObject xmlLoader;
							XMLLoader xmlLoad = new XMLLoader();
							xmlLoad.Instantiate(_currentDirectory, out xmlLoader);
							GameObject.Find("MainObject").GetComponent<TestView>().SetViewMngr(xmlLoader);
							_currentDirectory = System.IO.Directory.GetParent( _currentDirectory ).FullName;
							Activate(false);
							return;
						}
					}
					// Reached only after moving between folders, since loading a file returns
					// earlier.
					PrepareDirectoryViewer();
				break;
				}
			}
			
			public void Activate( bool activate )
			{
				ShowAll( activate );
				
				if( true == activate )
				{
					PrepareDirectoryViewer();
				}				
			}
		
			protected void PrepareDirectoryViewer()
			{
				// The path counts as root only when it is empty, so a real filesystem root still
				// shows the /.. entry.
				bool atRoot = _currentDirectory.Length == 0 ? true : false;
				string currentDir = UIEditor.Util.Finder.GetLastDirectory( _currentDirectory );
				( GetGUIBase( "LoadMenuWindow" ) as HUDWindow ).content.text = "/.." + currentDir;
				
				HUDSelectionGrid slg = GetGUIBase( "selectionDirectoryLoad" ) as HUDSelectionGrid;
				
				string[] directories = Util.Finder.GetDirectoriesInDirectory( _currentDirectory );
				string[] files = Util.Finder.GetFilesInDirectory( _currentDirectory ,".uib|.xml");
				System.Collections.Generic.List<string> contentText = new System.Collections.Generic.List<string>();
				// The first slot is for the parent entry unless at root. For example, 2 folders
				// and 3 files give 6 entries and a grid height of 180.
				GUIContent[] content = new GUIContent[( atRoot ? 0 : 1 ) + directories.Length + files.Length];
				slg.m_itemRect.width = 300f;
				slg.m_itemRect.height = content.Length * 30f;
				
				if( false == atRoot ) content[0] = new GUIContent("/..");
					
				for( int Ndx = 0; Ndx < directories.Length; ++Ndx )
				{				
					// Keeps only the text after the last '/', so Schemes/Menus becomes Menus.
					directories[Ndx] = directories[Ndx].Substring( directories[Ndx].LastIndexOf( '/' ) ).RemoveOccurance( "/" );
					content[( atRoot ? 0 : 1 ) + Ndx] = new GUIContent( directories[Ndx] );
				}
				
				for( int Ndx = 0; Ndx < files.Length; ++Ndx )
				{
					files[Ndx] = System.IO.Path.GetFileName( files[Ndx] );
					content[( atRoot ? 0 : 1 ) + directories.Length + Ndx] = new GUIContent( files[Ndx] );
				}
				
				// The empty string stands for /.. so that SelectionGrid can tell it apart from
				// real names.
				if( false == atRoot ) contentText.Add( string.Empty );
				contentText.AddRange( directories );
				contentText.AddRange( files );
				
				slg.content = content;
				slg.ContentText = contentText;
			}
				
		/// <summary>
		/// MonoBehaviour's members
		/// </summary>
		#region MonoBehaviour's members
		
		void Start()
		{
			// Makes sure the Schemes folder exists before the first listing.
			Util.Finder.CreateDirectory( _currentDirectory );
			ShowAll( false );
		}
		#endregion
		}
	}
}
