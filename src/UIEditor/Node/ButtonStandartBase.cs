/*
 * Makes a button that shows one sprite per ButtonState on a SpriteRenderer body. Initialize finds
 * the body if it is not assigned and computes touch bounds for states that have a sprite.
 * Assigning State swaps the body's sprite; a state without a sprite falls back to Default during
 * play.
 */
using System;
using UnityEngine;

namespace UIEditor.Node
{
	public class ButtonStandartBase : ButtonBase
	{
		// Use this for initialization

		void Awake ()
		{
			Initialize ();
		}

		[SerializeField]
		protected SpriteRenderer body = null;
		[SerializeField]
		[HideInInspector]
		private MapButtonStateSprite mapBodySprite = new MapButtonStateSprite ();

		public MapButtonStateSprite MapBodySprite {
			get { return mapBodySprite; }
			set { mapBodySprite = value; }
		}

		protected override bool Initialize ()
		{
			base.Initialize ();
			if (body == null) {
				body = gameObject.GetComponent<SpriteRenderer> ();
			}
			InitializeBoundTouch ();
			return true;
		}

		/// <summary>
		/// Skipped when CustomBoundRect is set; otherwise only states with a mapped sprite get a
		/// touch bound, and the others keep whatever bounds they already had.
		/// </summary>
		protected void InitializeBoundTouch () 
		{
			if (!CustomBoundRect) {
				foreach (ButtonState buttonState in Enum.GetValues(typeof(ButtonState))) {
					if (mapBodySprite.IsValueSetForKey (buttonState)) {
						ReCalculationBound (buttonState);
					}
				}
			}
		}
		
		public Sprite SpriteInState (ButtonState bs)
		{
			if (mapBodySprite.IsValueSetForKey (bs)) {
				return mapBodySprite [bs];
			}
			return null;
		}
		
		/// <summary>
		/// Assigning State right after storing the sprite makes the body show it at once through
		/// SetState.
		/// </summary>
		public void SetSpriteState (ButtonState bs, Sprite sp)
		{
			mapBodySprite.Add (bs, sp);			
			State = bs;
		}

		SpriteRenderer Body {
			get {
				if (body == null) {
					body = gameObject.GetComponent<SpriteRenderer> ();
				}
				return body;
			}
		}

		protected override bool HaveState (ButtonState bs)
		{
			return SpriteInState (bs) != null;
		}
		
		public override void RemoveState (ButtonState bs)
		{
			mapBodySprite.Remove (bs);
		}
		
		/// <summary>
		/// Returns false and logs an error only when no SpriteRenderer can be found; a missing
		/// sprite outside play mode leaves the body unchanged.
		/// </summary>
		protected override bool SetState (ButtonState bs)
		{
			if (Body != null) {
				if (HaveState (bs) == false) {
					if (bs != ButtonState.Default && Application.isPlaying) {
						State = ButtonState.Default;
					}
				} else {
					Body.sprite = SpriteInState (bs);
				}
				return true;
			} else {
				Debug.LogError ("Not initialize body");
				return false;
			}
		}
	}
}
