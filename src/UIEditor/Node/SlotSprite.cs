/*
 * Shows one sprite from a string-keyed map, chosen by State. Setting State to a key with no sprite
 * stores the state but leaves the current sprite shown.
 */
using UnityEngine;

namespace UIEditor.Node
{
	[RequireComponent (typeof(SpriteRenderer))]
	public class SlotSprite : VisualNode
	{
		//------------------------------------------------
		[SerializeField] MapStringSprite _mapSprite = new MapStringSprite ();
		[SerializeField] string _state = string.Empty;
		//-----------------------------------------------------
		public string State {
			get { return _state; } 
			set
			{ 
				_state = value;
				if (_mapSprite.IsValueSetForKey (_state))
					gameObject.GetComponent<SpriteRenderer> ().sprite = _mapSprite [_state];
			} 
		}	
		//-----------------------------------------------------	
		public MapStringSprite MapSprite {
			get { return _mapSprite; } 
			set { _mapSprite = value; } 
		}
		//-----------------------------------------------------
		public void AddState (string state, Sprite sprite)
		{ _mapSprite.Add (state, sprite); }
		//-----------------------------------------------------
		public void RemoveState (string state)
		{ _mapSprite.Remove (state); }
	}
}
