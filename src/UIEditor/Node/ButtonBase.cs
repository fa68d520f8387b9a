/*
 * Gives a touchable button its touch handling, per-state touch bounds and the action dispatch that
 * runs when it is activated. Subclasses supply SetState, RemoveState and HaveState, and the State
 * setter calls SetState on every assignment. A touch moves the button to Pressed in TouchBegan.
 * TouchEnd or TouchCancel then moves it to the requested state and makes it the shared
 * focusButton. RunCall fires, in order, the delegate, the action store, the expression, the sound
 * manager and the owning View. Touch bounds are kept per ButtonState as rects relative to the
 * transform position.
 */
using System;
using UnityEngine;
using UIEditor.Act;

namespace UIEditor.Node
{
	public abstract class ButtonBase : VisualNode, ICall, ITouchable
	{
		/// <summary>
		/// Called by the State setter after the field is updated, so implementations see the new
		/// value through State.
		/// </summary>
		protected abstract bool SetState (ButtonState bs);
		public abstract void RemoveState (ButtonState bs);
		protected abstract bool HaveState (ButtonState bs);

		[SerializeField]
		[HideInInspector]
		private View mView = null;
		[HideInInspector]
		[SerializeField]
		private bool customBoundRect = false;
		[SerializeField]
		[HideInInspector]
		private bool allowActionStore = false;
		[SerializeField]
		private Expression _expression;
		[SerializeField]
		[HideInInspector]
		private MapButtonStateRect boundTouchMap = new MapButtonStateRect ();
		[SerializeField]
		[HideInInspector]
		private bool isTouchable = true;

		[SerializeField]
		public static ButtonBase focusButton = null;

		[SerializeField]
		[HideInInspector]
		protected ButtonState state = ButtonState.Default;
		[HideInInspector]
		[SerializeField]
		protected string actionName = string.Empty;
		[HideInInspector]
		[SerializeField]
		protected string actionValue = string.Empty;
		[SerializeField]
		[HideInInspector]
		private string actionIdWithStore = string.Empty;
		[SerializeField]
		[HideInInspector]
		private ActionEvent _actionEvent = ActionEvent.OnEnd;
		[SerializeField]
		private NodeContainer.functionDelegate eventHandler;

		public ActionEvent ActionTouchEvent{
			get{return _actionEvent;}
			set{_actionEvent = value;}
		}
		public MapButtonStateRect BoundTouchMap{
			get { return boundTouchMap;}
			set { boundTouchMap = value;}
		}
		public Expression CallExpression{
			get{return _expression;}
			set{_expression = value;}
		}
		public NodeContainer.functionDelegate EventHandler{
			get {return eventHandler;}
			set { eventHandler = value;}
		}


		// Action
		public string ActionIdWithStore{
			get { return actionIdWithStore;}
			set{actionIdWithStore = value;}
		}
		public bool AllowActionStore {
			get { return allowActionStore;}
			set { allowActionStore = value;}
		}
		public string ActionName {
			get { return actionName;}
			set{actionName = value;}
		}
		public string ActionValue {
			get { return actionValue;}
			set{actionValue = value;}
		}

		// View
		public View ConnectionView ()
		{
			if (mView == null) {
				mView = FindView ();
			}
			return mView;
		}

		/// <summary>
		/// Checks this object first, then walks up the parents and returns the nearest View; it
		/// logs an error and returns null when none exists up to the root.
		/// </summary>
		private View FindView ()
		{
			View ownView = GetComponent<View> ();
			if (ownView != null) {
				return ownView;
			}

			Transform t = transform;
			while (t.parent != null) {
				View parentView = t.parent.gameObject.GetComponent<View> ();
				if (parentView != null) {
					return parentView;
				}
				t = t.parent;
			}
			
			Debug.LogError ("Element must be insert in View " + name);
			return null;
		}
		/// <summary>
		/// Each target present is called in this order: the event handler, the action store (only
		/// when AllowActionStore is set), the expression, the active sound manager, and finally the
		/// connected View.
		/// </summary>
		public void RunCall ()
		{
			if (eventHandler != null) {
				eventHandler (this);
			}
			if (AllowActionStore) {
				ActionStorer.Instance ().RunAction (this);
			}
			if (_expression != null) {
				_expression.Run ();
			}
			IActionHandler handler = UIEditor.Core.ViewManager.Active.SoundManager;
			if (handler != null) {
				handler.RunAction (this);
			}
			ConnectionView ().RunAction (this);
		}
		// End Action

		public bool CustomBoundRect {
			get { return customBoundRect;}
			set{customBoundRect = value;}
		}
		
		public ButtonState State {
			get { return state;}
			set {
				state = value;
				SetState (value);
			}
		}
		
		/// <summary>
		/// The stored Rect becomes Bounds with the same center and size; a state with no entry
		/// yields zero-size bounds, which contain no point except the origin.
		/// </summary>
		public Bounds GetBoundTouch (ButtonState bs)
		{
			if (boundTouchMap.IsValueSetForKey (bs)) {
				Rect rect = boundTouchMap [bs];
				Vector2 center = rect.center;
				return new Bounds (center, new Vector2 (rect.width, rect.height));
			}
			return new Bounds (Vector2.zero, Vector2.zero);
		}
		
		public void SetBoundTouch (ButtonState bs, Bounds bound)
		{
			// The Rect origin is the bounds minimum corner, so center (0,0) with size (4,2)
			// becomes Rect(-2,-1,4,2), and GetBoundTouch turns it back into the original bounds.
			Rect boundrect = new Rect (bound.center.x - bound.extents.x, bound.center.y - bound.extents.y, bound.size.x, bound.size.y);
			boundTouchMap.Add (bs, boundrect);
		}
		
		// interface ITouchable
		
		public bool IsTouchable {
			get { return isTouchable;}
			set {isTouchable = value;}
		}
		
		public Bounds GetTouchableBound ()
		{
			Bounds b = GetBoundTouch (state);
			return new Bounds (transform.position, b.size);
		}
		
		/// <summary>
		/// Bounds are stored relative to the transform, so the point is shifted first: with
		/// position (10,5), a point at (11,5) becomes (1,0) and lies inside bounds of center 0 and
		/// size 4x2.
		/// </summary>
		public virtual bool IsPointInBound (Vector2 point)
		{
			Bounds bound = GetBoundTouch (state);
			point.x -= transform.position.x;
			point.y -= transform.position.y;
			return bound.Contains (point);
		}
		
		public virtual bool TouchBegan (Vector2 touchPoint)
		{
			// The button claims the touch only if it is touchable, visible and hit; returning true
			// lets a container route the later move, end and cancel calls here.
			if (IsTouchable && IsVisible && IsPointInBound (touchPoint)) {
				SetStateTouch (ButtonState.Pressed);
				if (ActionTouchEvent == ActionEvent.OnBegan) {
					RunCall ();
				}
				return true;
			}
			return false;
		}
		
		public virtual bool TouchMove (Vector2 touchPoint)
		{
			return false;
		}
		
		public virtual void TouchEnd (Vector2 touchPoint)
		{
			SetStateTouch (ButtonState.Focus);
			// The state is set to Focus even when the touch ends outside the bounds, but the call
			// runs only for a release inside them.
			if (ActionTouchEvent == ActionEvent.OnEnd && IsPointInBound (touchPoint)) {
				RunCall ();
			}
		}
		 
		public virtual void TouchCancel (Vector2 touchPoint)
		{
			SetStateTouch (ButtonState.Focus);
		}
		
		/// <summary>
		/// From Default or Focus the button goes to Pressed regardless of bs. From Pressed it takes
		/// the focus from the previous focusButton and switches to bs. A Disable button is left
		/// unchanged and the method returns false.
		/// </summary>
		public virtual bool SetStateTouch (ButtonState bs)
		{
			if(State != ButtonState.Disable)
			{
				if(State == ButtonState.Default || State == ButtonState.Focus)
				{
					State = ButtonState.Pressed; 
				} 
				else if(State == ButtonState.Pressed)
				{
					if (focusButton != null)
						focusButton.State = ButtonState.Default;
					focusButton = this;
					State = bs;
				}
				return true;
			}
			return false;
		}
		// end interface ITouchable
		protected Bounds CalculationBound ()
		{
			return GetCalculationSize (true);
		}

		public virtual void ReCalculationBound (ButtonState bs)
		{
			SetBoundTouch (bs, CalculationBound ());
		}
		
		protected override void OnDrawGizmosSelected ()
		{
			base.OnDrawGizmosSelected ();
			// The box is drawn around the current state's bounds shifted by the transform
			// position, the same placement IsPointInBound uses.
			if (IsVisible) {
				Gizmos.color = Color.green;
				Bounds b = GetBoundTouch (state);
				Vector2 s = new Vector2 (b.size.x, b.size.y);
				Gizmos.DrawWireCube (b.center + transform.position, s);
			}
		}
	}
}
