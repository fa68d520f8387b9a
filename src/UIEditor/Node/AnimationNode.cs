/*
 * Animates a VisualNode's visibility with clips stored by key. When the node raises a visibility
 * event, the node is shown and "show" plays, or "hide" plays and the node is hidden only once the
 * clip ends. A coroutine waits out the clip length before running the stored callback. With
 * animation turned off, visibility changes at once.
 */
using UnityEngine;
using System.Collections;
using System;

using UIEditor.Core;
using System.Collections.Generic;


namespace UIEditor.Node
{
    [RequireComponent(typeof(Animation))]
    [RequireComponent(typeof(VisualNode))]
	public class AnimationNode : MonoBehaviour
	{
		/// <summary>
		/// When false, visibility events change the node directly with no clip played.
		/// </summary>
		[SerializeField]
		private bool _allowAnimation = false;


		[SerializeField]
		private Animation _anim;

		[SerializeField]
		private VisualNode _vn;


		[SerializeField]
		private MapStringAnimationClip _associateAnimationClip = new MapStringAnimationClip ();
		
		/// <summary>
		/// Callbacks that wait for their clip to end, keyed by clip name.
		/// </summary>
		private Dictionary<string,System.Action> _runingAnimation = new Dictionary<string, System.Action> ();

		/// <summary>
		/// Index 1 holds the reverse flag for "hide" and index 0 the flag for every other key.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private bool[] _animationsReverse = new bool[2];

		/// <summary>
		/// The node is fetched again here even if serialized, and the event is subscribed once,
		/// when the component starts.
		/// </summary>
		private void Start(){
			_vn = this.gameObject.GetComponent<VisualNode>();
			
			_vn.EventOnVisible += EventVisible;
		}

		private void EventVisible (bool enable)
		{
			if(_allowAnimation){
				this.AnimationVisible(enable);
			}
			else{
				_vn.ChangeVisible(enable);
			}
		}

		public bool AllowAnimation {
			get{
				return _allowAnimation;
			}
			// Turning animation on needs an Animation component; without one it logs and the flag
			// stays unchanged. Turning it off always succeeds.
			set{
				if(value){
					if(_anim == null){
						_anim = this.GetComponent<Animation>();
					}
					if(_anim == null){
						Debug.LogError ("Need Animation component");
						return;
					}
				}
				_allowAnimation = value;
			}
		}

		public bool[] AnimationsReverse { 

			// An empty serialized array is replaced so ApplyReverse's index 1 stays in range.
			get{ 
				if (_animationsReverse.Length == 0) {
					_animationsReverse = new bool[2];
				}
				return _animationsReverse;
			}

		}

		public MapStringAnimationClip AssociateAnimationClip {
			get{ return _associateAnimationClip; }
			set{ _associateAnimationClip = value; }
		}
     
		/// <summary>
		/// With no clip for the key, the callback runs at once. The clip is added under its own
		/// name on each call, and if Play fails, the callback also runs at once.
		/// </summary>
		public void PlayAnimation (string key, System.Action act)
		{
			AnimationClip clip = _associateAnimationClip.IsValueSetForKey (key) ? _associateAnimationClip [key] : null;
			if (clip == null) {
				if (act != null)
					act ();
				return;
			}
			var clipName = clip.name;
			_anim.AddClip (clip, clipName);
			if (act != null) {
				ApplyReverse (key, clipName);
				if(!_anim.Play(clipName)){
					Debug.LogError("Animation not found "+clipName);
					act();
					return;
				}
				// Playing the same clip again before it finishes replaces the callback and its wait.
				this.StopCoroutine ("WaitCompliteAnimation");
				_runingAnimation [clipName] = act;
				this.StartCoroutine ("WaitCompliteAnimation", clipName);
			} else {
				ApplyReverse (key, clipName);
				_anim.Play (clipName);
			}
		}

		/// <summary>
		/// Waits the clip's full length in scaled time, whatever the play direction, then runs and
		/// removes the callback.
		/// </summary>
		private IEnumerator WaitCompliteAnimation (string clipName)
		{
			yield return new WaitForSeconds (_anim [clipName].length);
			_runingAnimation [clipName] ();
			_runingAnimation.Remove (clipName);
		}

		/// <summary>
		/// Reverse plays from the end backwards, e.g. a 0.5 s clip starts at time 0.5 with speed
		/// -1.
		/// </summary>
		private void ApplyReverse(string key, string clipName){
			var reverse = AnimationsReverse[key=="hide" ? 1 : 0];
			if(reverse){
				_anim[clipName].speed = -1;
				_anim[clipName].time = _anim[clipName].length;
			}
			else{
				_anim[clipName].speed = 1;
				_anim[clipName].time = 0;
			}
		}

		private void StopAnimation (string key)
		{
			var clip = _associateAnimationClip.IsValueSetForKey (key) ? _associateAnimationClip [key] : null;
			if (clip != null) {
				// Removing the callback and its wait keeps a stopped hide from hiding the node later.
				_runingAnimation.Remove (clip.name);
				this.StopCoroutine ("WaitCompliteAnimation");
				_anim.Stop (clip.name);
			}
		}
    
    
		/// <summary>
		/// Showing makes the node visible first so the show clip is seen; hiding keeps it visible
		/// until the hide clip's callback runs.
		/// </summary>
		private void AnimationVisible (bool visible)
		{
			if (visible) {
				_vn.ChangeVisible(visible);
				this.StopAnimation ("hide");
				this.PlayAnimation ("show", null);

			} else {
				this.StopAnimation ("show");
				this.PlayAnimation ("hide", delegate {
					_vn.ChangeVisible(visible);
				});
			}		
		
		}
    
	}
}
