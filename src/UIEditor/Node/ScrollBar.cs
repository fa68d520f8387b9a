/*
 * A scrollbar whose thumb sprite (pimp) slides between startValue and endValue along one axis of
 * its local position, with progress as the 0–1 fraction of that range. SetProgress moves the thumb
 * and pushes the value to the listener components. Touches move the thumb through MoveBy, which
 * clamps it and turns the new position back into progress through CalculationProgress. Optional
 * increment and decrement buttons change progress by step, clamped to 0..1. A map holds thumb
 * sprites per button state, and SetState applies them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIEditor.Node
{
	[RequireComponent (typeof(SpriteRenderer))]
	public class ScrollBar : ButtonBase,IProgress
	{
		/// <summary>
		/// A closed, serializable subclass of the generic map, used for the per-state thumb
		/// sprites.
		/// </summary>
		[System.Serializable]
		public class MapButtonStateSprite : 
			Map<ButtonState, Sprite>{}
		
		[SerializeField]
		protected SpriteRenderer pimp;		
		[SerializeField]
		protected SpriteRenderer back;
		
		[SerializeField]
		[HideInInspector]
		MapButtonStateSprite mapPimpSprite	= new MapButtonStateSprite();		
		/// <summary>
		/// Listeners are stored as MonoBehaviour and cast to IProgress in SetProgress, so each
		/// entry must implement IProgress or that cast throws.
		/// </summary>
		[SerializeField]
		List<MonoBehaviour> listListener = new List<MonoBehaviour>();
		
		/// <summary>
		/// startValue and endValue are the thumb's local coordinates on the chosen axis at progress
		/// 0 and 1.
		/// </summary>
		[SerializeField]
		int startValue;
		[SerializeField]
		int endValue;
		[SerializeField]
		float _progress;
		/// <summary>
		/// The amount of progress the increment and decrement buttons add or take away.
		/// </summary>
		[SerializeField]
		float step = 0.1f;
		
		[SerializeField]
		ProgressOrientation _orientation = ProgressOrientation.Horizontal;
		/// <summary>
		/// The last touch point, so TouchMove moves the thumb by the difference between successive
		/// touches.
		/// </summary>
		[SerializeField]
		Vector2 prevTouch = Vector2.zero;
	
		[SerializeField] ButtonBase buttonDecrement;
		[SerializeField] ButtonBase buttonIncrement;
	
		//------------------------------------------------------------
		////////////////////////////////////////////////////////
		void Awake ()
		{
			Initialize ();
			// SetProgress acts only on a change, and _progress already holds the serialized value,
			// so this call does not move the thumb at startup.
			SetProgress (_progress);
			if (buttonIncrement != null) 
				buttonIncrement.EventHandler += Increment;
			if (buttonDecrement != null)		
				buttonDecrement.EventHandler += Decrement; 
		}	
		
		////////////////////////////////////////////////////////		
		public VisualNode Pimp {
			get { return pimp?.GetComponent<VisualNode>(); }
			set { if(value != null)	pimp = value.GetComponent<SpriteRenderer>();}
		}
		////////////////////////////////////////////////////////		
		public VisualNode Background {
			get { return back?.GetComponent<VisualNode>(); }
			set { if(value != null)	back = value.GetComponent<SpriteRenderer>();}
		}	
		////////////////////////////////////////////////////////
		public ProgressOrientation ProgressOrientation {
			get { return _orientation; } 
			set { _orientation = value;}
		}	
		///////////////////////////////////////////////////////
		public int StartValue {
			get { return startValue; } 
			set { startValue = value; }
		}
		///////////////////////////////////////////////////////
		public int EndValue {
			get { return endValue; } 
			set { endValue = value; }
		}
		///////////////////////////////////////////////////////
		public ProgressOrientation GetScrollType ()
		{ return _orientation; }
		///////////////////////////////////////////////////////		
		public float Progress {
			get { return _progress; } 
			set { SetProgress (value); }
		}	
		///////////////////////////////////////////////////////
		public void SetProgress (float f)
		{
			// Returning early on an equal value also ends listener chains that feed the same value
			// back. Example: with a range of 0..200, progress 0.25 gives position 50.
			if (_progress != f) {
				_progress = f;
				float position = _progress * (endValue - startValue) + startValue;
				if (pimp != null && _orientation == ProgressOrientation.Horizontal) { 
					pimp.transform.localPosition = new Vector3 (position, pimp.transform.localPosition.y, pimp.transform.localPosition.z);
				} else if (pimp != null && _orientation == ProgressOrientation.Vertical) { 
					pimp.transform.localPosition = new Vector3 (pimp.transform.localPosition.x, position, pimp.transform.localPosition.z);
				}
				foreach (IProgress listener in listListener)
					if (listener != null && listener != this)
						listener.Progress = _progress;
			}	
		}
		///////////////////////////////////////////////////////		
		public void AddListener (MonoBehaviour listener) 
		{	
			// Duplicates are ignored, so each listener is notified once per change.
			if (!listListener.Contains (listener)) 
				listListener.Add (listener); 	
		}
		///////////////////////////////////////////////////////		
		public void RemoveListener (MonoBehaviour listener)
		{ listListener.Remove (listener); }
		///////////////////////////////////////////////////////				
		public ButtonBase ButtonDecrement {
			get { return buttonDecrement; }
			set
			{ 	
				// Unsubscribing from the old button before the swap stops a replaced button from
				// still changing this bar.
				if (buttonDecrement != null) 
					buttonDecrement.EventHandler -= Decrement;
				buttonDecrement = value;
				if (buttonDecrement != null) 
					buttonDecrement.EventHandler += Decrement;	
			}
		}
		///////////////////////////////////////////////////////				
		public ButtonBase ButtonIncrement {
			get { return buttonIncrement; }
			set
			{
				if (buttonIncrement != null) 
					buttonIncrement.EventHandler -= Increment;
				buttonIncrement = value; 
				if (buttonIncrement != null) 
					buttonIncrement.EventHandler += Increment;
			}			
		}		
		///////////////////////////////////////////////////////				
		void Increment (ICall bb)
		{
			// Clamped to 1; for example, 0.95 + 0.1 = 1.05 becomes 1.
			float progress = Progress + step;
			SetProgress (progress > 1 ? 1 : progress);
		}
		///////////////////////////////////////////////////////				
		void Decrement (ICall bb)
		{
			float progress = Progress - step;
			// Clamped to 0; for example, 0.05 - 0.1 becomes 0.
			SetProgress (progress < 0 ? 0 : progress);
		}
		////////////////////////////////////////////////////////
		public void SetSpriteState (ButtonState bs, Sprite sp)
		{ mapPimpSprite.Add (bs, sp); }
		////////////////////////////////////////////////////////	
		public override void ReCalculationBound (ButtonState bs)
		{
			// Touch bounds come from the background sprite, not the thumb. With no background or
			// no sprite, the bounds are left as they are.
			if (back != null) {
				Sprite sprite = back.sprite;
				if(sprite != null)
					SetBoundTouch(bs, sprite.bounds);
			}
		}
		////////////////////////////////////////////////////////
		public Sprite SpriteInState (ButtonState bs)
		{
			if (mapPimpSprite.IsValueSetForKey (bs))
				return mapPimpSprite [bs];
			return null;
		}
		////////////////////////////////////////////////////////
		public override void RemoveState (ButtonState bs)
		{ mapPimpSprite.Remove(bs); }
		////////////////////////////////////////////////////////		
		protected override bool HaveState (ButtonState bs)
		{ return SpriteInState (bs) != null; }
		////////////////////////////////////////////////////////
		protected override bool SetState (ButtonState bs)
		{
			// The thumb sprite changes only when a sprite is stored for this state.
			if (pimp != null && HaveState (bs)) {
				pimp.sprite = SpriteInState (bs);
				return true;
			} else {
				// Without a thumb, the object's own SpriteRenderer becomes the thumb, but this call
				// still returns false.
				if (pimp == null)
					pimp = gameObject.GetComponent<SpriteRenderer> ();
				Debug.LogError ("Not initialize body");
				return false;
			}
		}	
		////////////////////////////////////////////////////////
		bool MoveBy (Vector2 pos)
		{
			if (_orientation == ProgressOrientation.Horizontal) {
				// The delta is rounded up to whole units, so -0.5 gives 0 while 0.5 gives 1. A
				// move that would pass endValue or startValue is cut to the distance left to that
				// end. Example: thumb at 195, end 200, pos.x 12 gives a delta of 5, and at 200 the
				// next delta is 0. The result is true when the thumb did not move.
				int delta = Mathf.CeilToInt (pos.x);
				if (delta != 0) {
					if (pimp.transform.localPosition.x + pos.x > endValue)
						delta = Mathf.CeilToInt (endValue - pimp.transform.localPosition.x);
					else if (pimp.transform.localPosition.x + pos.x < startValue)
						delta = Mathf.CeilToInt (startValue - pimp.transform.localPosition.x);
					pimp.transform.Translate (delta, 0, 0, Space.World);	
					CalculationProgress ();
					return delta == 0;
				}
				return true;
			} else if(_orientation == ProgressOrientation.Vertical) {
				int delta = Mathf.CeilToInt (pos.y);
				if (delta != 0) {
					if (pimp.transform.localPosition.y + pos.y > endValue)
						delta = Mathf.CeilToInt (endValue - pimp.transform.localPosition.y);
					else if (pimp.transform.localPosition.y + pos.y < startValue)
						delta = Mathf.CeilToInt (startValue - pimp.transform.localPosition.y);
					pimp.transform.Translate (0, delta, 0, Space.World);	
					CalculationProgress ();
					return delta == 0;
				}
				return true;
			}
			return true;
		}
		
		////////////////////////////////////////////////////////
		void CalculationProgress ()
		{
			float progress = 0;
			if (_orientation == ProgressOrientation.Horizontal) { 
				// This is the inverse of SetProgress's mapping: x = 50 with a range of 0..200
				// gives 0.25. endValue must differ from startValue.
				progress = (pimp.transform.localPosition.x - startValue) / (endValue - startValue);				
			} else if (_orientation == ProgressOrientation.Vertical) { 
				progress = (pimp.transform.localPosition.y - startValue) / (endValue - startValue);
			}	
			SetProgress (progress);			
		}
		//------------------------------------------------------------
		//--------------Start-Touch-Public-Methods--------------------
		//------------------------------------------------------------
		public override bool TouchBegan (Vector2 touchPoint)
		{
			// Only visible, touchable touches inside the bounds are taken. The thumb first jumps
			// by the offset from its world position to the touch, then the state becomes Pressed.
			if (IsTouchable && IsVisible && IsPointInBound (touchPoint)) {
				prevTouch = touchPoint;	
				Vector2 pnt = (Vector2)pimp.transform.position;
				MoveBy (touchPoint - pnt);
				SetStateTouch (ButtonState.Pressed);				
				return true;
			} return false;
		}
		///////////////////////////////////////////////////////		
		public override bool TouchMove (Vector2 touchPoint)
		{
			// Returns MoveBy's result, which is true when the thumb stayed still. prevTouch is
			// updated either way, so the next move is measured from this touch.
			if (MoveBy (touchPoint - prevTouch)) {
				prevTouch = touchPoint;
				return true;
			} else {
				prevTouch = touchPoint;
				return false;
			}
		}		
		
	}
}
