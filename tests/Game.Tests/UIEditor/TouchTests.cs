/*
 * Tests that TouchProcessor sends a touch to its listeners by priority until one takes it, and
 * that the Reflection and PropertyResolver helpers read and set members by name. Each touch test
 * registers listeners inside Scene, then drives input one frame at a time through Mouse or
 * Input.SetTouch and Engine.Frame, and finally checks the calls each listener logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UIEditor;
using UIEditor.Core;
using UIEditor.Node;
using UIEditor.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests.UIEditorTests
{
	public class TouchTests
	{
		/// <summary>
		/// Records what it is sent; takes a touch when accept is set.
		/// </summary>
		class Listener : ITouchable
		{
			public bool accept;
			public readonly List<string> calls = new List<string>();
			public Listener(bool accept) { this.accept = accept; }
			/// <summary>
			/// Every point counts as inside, so the outcome depends only on priority and on accept.
			/// </summary>
			public bool IsPointInBound(Vector2 point) { return true; }
			public Bounds GetTouchableBound() { return new Bounds(); }
			public bool IsTouchable { get; set; }
			public bool TouchBegan(Vector2 p) { calls.Add("Began " + At(p)); return accept; }
			public bool TouchMove(Vector2 p) { calls.Add("Move " + At(p)); return true; }
			public void TouchEnd(Vector2 p) { calls.Add("End " + At(p)); }
			public void TouchCancel(Vector2 p) { calls.Add("Cancel " + At(p)); }
			/// <summary>
			/// Adding 0.0 turns a rounded negative zero into positive zero, so a point such as -0.3
			/// logs as "0" rather than "-0".
			/// </summary>
			static string At(Vector2 p) { return (Math.Round(p.x) + 0.0) + "," + (Math.Round(p.y) + 0.0); }
		}

		/// <summary>
		/// A MonoBehaviour, so it can be destroyed together with its GameObject.
		/// </summary>
		class BehaviourListener : MonoBehaviour, ITouchable
		{
			public int began;
			public bool IsPointInBound(Vector2 point) { return true; }
			public Bounds GetTouchableBound() { return new Bounds(); }
			public bool IsTouchable { get; set; }
			public bool TouchBegan(Vector2 p) { began++; return true; }
			public bool TouchMove(Vector2 p) { return true; }
			public void TouchEnd(Vector2 p) { }
			public void TouchCancel(Vector2 p) { }
		}

		class Target
		{
			public int count;
			public string Title { get; set; }
			public string Fixed { get { return "fixed"; } }
		}

		static void Scene(Action build) { TestScene.Build("uieditor-touch-tests", build); }

		/// <summary>
		/// Presses or releases mouse button 0 at (x, y), then runs one frame at 30 fps so the
		/// processor reads the new state.
		/// </summary>
		static void Mouse(bool pressed, float x, float y)
		{
			Input.SetMouse(0, pressed, new Vector3(x, y, 0));
			Engine.Frame(1f / 30);
		}

		[Fact]
		public void TapGoesToTheHighestPriorityListenerThatTakesIt()
		{
			// The listeners are added out of priority order, so the result shows that dispatch
			// follows priority rather than insertion order.
			Listener late = new Listener(true), declines = new Listener(false), takes = new Listener(true), last = new Listener(true);
			Scene(() => {
				TouchProcessor.Instance.AddListener(late, 3);
				TouchProcessor.Instance.AddListener(declines, 9);
				TouchProcessor.Instance.AddListener(last, 1);
				TouchProcessor.Instance.AddListener(takes, 5);
			});
			Mouse(true, 460, 740);
			Mouse(false, 460, 740);
			// The highest priority (9) is asked first and declines; priority 5 then takes the
			// touch, so 3 and 1 are never asked. The screen point (460,740) arrives as (100,100),
			// a shift of (360,640).
			Assert.Equal(new[] { "Began 100,100" }, declines.calls);
			Assert.Equal(new[] { "Began 100,100", "End 100,100" }, takes.calls);
			Assert.Empty(late.calls);
			Assert.Empty(last.calls);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void SwipeGivesTheTakerBeganMoveAndEnd()
		{
			Listener taker = new Listener(true);
			Scene(() => TouchProcessor.Instance.AddListener(taker, 1));
			Mouse(true, 360, 640);
			Mouse(true, 410, 640);
			Mouse(true, 460, 640);
			Mouse(false, 460, 640);
			// Moves go only to the listener that took Began, each at the shifted point: 410
			// becomes 50.
			Assert.Equal(new[] { "Began 0,0", "Move 50,0", "Move 100,0", "End 100,0" }, taker.calls);
		}

		[Fact]
		public void CancelledTouchIsCancelledAtItsTaker()
		{
			Listener taker = new Listener(true);
			Scene(() => TouchProcessor.Instance.AddListener(taker, 1));
			Input.SetTouch(0, TouchPhase.Began, new Vector2(360, 640));
			Engine.Frame(1f / 30);
			Input.SetTouch(0, TouchPhase.Canceled, new Vector2(360, 700));
			Engine.Frame(1f / 30);
			// A cancelled touch reaches the taker as Cancel, not End, at its own point: (360,700)
			// logs as 0,60.
			Assert.Equal(new[] { "Began 0,0", "Cancel 0,60" }, taker.calls);
		}

		[Fact]
		public void DestroyedListenerIsPassedOver()
		{
			BehaviourListener gone = null;
			Listener next = new Listener(true);
			Scene(() => {
				gone = new GameObject("Gone").AddComponent<BehaviourListener>();
				TouchProcessor.Instance.AddListener(gone, 1);
				TouchProcessor.Instance.AddListener(next, 0);
			});
			UnityEngine.Object.Destroy(gone.gameObject);
			// One frame is run after Destroy so that the destruction has taken effect before the
			// touch arrives.
			Engine.Frame(1f / 30);
			Mouse(true, 360, 640);
			Mouse(false, 360, 640);
			// The destroyed listener had the higher priority but was skipped, so the touch went to
			// the next one.
			Assert.Equal(0, gone.began);
			Assert.Equal(new[] { "Began 0,0", "End 0,0" }, next.calls);
		}

		[Fact]
		public void ReflectionReadsAndSetsAFieldOrPropertyByName()
		{
			Target target = new Target() { count = 3 };
			Assert.Equal(3, Reflection.For(target).FieldOrProperty("count").GetValue());
			Assert.True(Reflection.For(target).FieldOrProperty("count").TrySetValue(7));
			Assert.True(Reflection.For(target).FieldOrProperty("Title").TrySetValue("menu"));
			Assert.Equal(7, target.count);
			Assert.Equal("menu", Reflection.For(target).FieldOrProperty("Title").GetValue());
		}

		[Fact]
		public void ReflectionRefusesWhatItCannotSet()
		{
			Target target = new Target();
			Reflection missing = Reflection.For(target).FieldOrProperty("nothing");
			Assert.Null(missing.CurrentMemberInfo);
			Assert.False(missing.TrySetValue(1));
			Assert.Throws<MissingMemberException>(() => missing.GetValue());
			// A string cannot be stored in an int field, so the set is refused rather than
			// converted.
			Assert.False(Reflection.For(target).FieldOrProperty("count").TrySetValue("seven"));
			// Fixed has only a getter, so it cannot be set.
			Assert.False(Reflection.For(target).FieldOrProperty("Fixed").TrySetValue("other"));
		}

		[Fact]
		public void PropertyResolverFollowsAPathFromAGameObject()
		{
			GameObject go = null;
			Scene(() => {
				go = new GameObject("Node");
				go.transform.localPosition = new Vector3(1, 2, 3);
			});
			Assert.Equal(new Vector3(1, 2, 3), PropertyResolver.GetPropertyValueFromString(go, "Transform.localPosition"));
			// An unknown member at the end of the path yields null instead of throwing.
			Assert.Null(PropertyResolver.GetPropertyValueFromString(go, "Transform.nothing"));
		}
	}
}
