using UnityEngine;

namespace UIEditor.ID{
	/// this enum class describe the attribute storage in the editor.xml of one node
	/// but some node should have the same storage structure and share the same attribute
	public enum DefineActionName{
		DECOR = 0,
		GROUP = 1,
		
		/// <summary>
		/// Members after GROUP take implicit values, so BTN_PLAY is 2, and inserting or reordering
		/// a member shifts every later value.
		/// </summary>
		BTN_PLAY,
		BTN_TAP,
		BTN_OPTION,
		BTN_SHOP,
		BTN_INVENTORY,
		BTN_HOME,
		BTN_BACK,
		BTN_NEXT,
		BTN_GALLERY,
		BTN_UNLOCK,
		BTN_RESTART,
		BTN_LEVEL_SELECT,
		BTN_INFO,
		BTN_WORLD_SELECT,
		BTN_CONTINUE,
		BTN_PAUSE,
		BTN_CLOSE,
		BTN_FACEBOOK,
		BTN_TWITTER,
		BTN_CRYSTAL,	// normally open the store
		BTN_MUSIC,		// this used for active or deactive menu & game music
		BTN_MENU_MUSIC,		// this used for active or deactive menu music
		BTN_GAME_MUSIC,		// this used for active or deactive game music
		BTN_SOUNDFX,	// sound fx
		BTN_OLDUSER,
		BTN_NEWUSER,
		BTN_PUMP,
		BTN_FLY,
		BTN_SUBVIEW,
		BTN_SKIN,
		/// <summary>
		/// Takes the next value, 32, which equals the number of names before it.
		/// </summary>
		______,	// the last one of all action name
	}
	
	public enum DeviceClass{
		Tablet = 0,
		Phone = 1,
		Desktop = 2
	}
}
