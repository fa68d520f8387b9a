using System.Collections.Generic;
using UIEditor.Node;
using UnityEngine;

namespace UIEditor.Core
{
	/// <summary>
	/// The one way from a touch to the game. Each frame it reads the touches (or, when there are
	/// none, mouse button 0), turns their screen points into world points with Camera.main, offers
	/// TouchBegan to the listeners by priority (highest number first) until one returns true, and
	/// then sends that listener TouchMove and TouchEnd (TouchCancel for a cancelled touch).
	/// </summary>
	public class TouchProcessor : MonoBehaviour
	{
		/// <summary>
		/// The finger id the mouse touches under.
		/// </summary>
		const int MouseId = -1;

		static TouchProcessor _instance = null;

		private struct Listener
		{
			public ITouchable target;
			public int priority;
		}

		/// <summary>
		/// Sorted by priority, highest first; listeners of equal priority keep the order they were added in.
		/// </summary>
		private readonly List<Listener> _listeners = new List<Listener>();
		/// <summary>
		/// The listener that took each touch that is still down, by finger id.
		/// </summary>
		private readonly Dictionary<int, ITouchable> _owners = new Dictionary<int, ITouchable>();
		private Vector3 _lastMouse;

		/// <summary>
		/// Made on first use on its own object, which outlives scene loads.
		/// </summary>
		public static TouchProcessor Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("TouchProcessor");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<TouchProcessor>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Adding a listener again only moves it to its new priority.
		/// </summary>
		public void AddListener(ITouchable listener, int priority)
		{
			_listeners.RemoveAll(l => ReferenceEquals(l.target, listener));
			int index = 0;
			while (index < _listeners.Count && _listeners[index].priority >= priority)
			{
				index++;
			}
			_listeners.Insert(index, new Listener() { target = listener, priority = priority });
		}

		void Update()
		{
			if (Input.touchCount > 0)
			{
				// A phone also reports touch 0 as the mouse, so the mouse is read only without touches.
				foreach (Touch touch in Input.touches)
				{
					Process(touch.fingerId, touch.phase, touch.position);
				}
				return;
			}
			Vector3 mouse = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				Process(MouseId, TouchPhase.Began, mouse);
			}
			else if (Input.GetMouseButton(0) && mouse != _lastMouse)
			{
				Process(MouseId, TouchPhase.Moved, mouse);
			}
			// Not an else: a press and release within one frame is a whole tap.
			if (Input.GetMouseButtonUp(0))
			{
				Process(MouseId, TouchPhase.Ended, mouse);
			}
			_lastMouse = mouse;
		}

		private void Process(int id, TouchPhase phase, Vector3 screenPoint)
		{
			if (phase == TouchPhase.Stationary)
			{
				return;
			}
			Vector2 point = Camera.main.ScreenToWorldPoint(screenPoint);
			if (phase == TouchPhase.Began)
			{
				_owners.Remove(id);
				foreach (Listener l in _listeners.ToArray())
				{
					if (IsDestroyed(l.target))
					{
						_listeners.Remove(l);
					}
					else if (l.target.TouchBegan(point))
					{
						_owners[id] = l.target;
						break;
					}
				}
				return;
			}
			ITouchable owner;
			if (!_owners.TryGetValue(id, out owner))
			{
				return;
			}
			if (phase != TouchPhase.Moved)
			{
				_owners.Remove(id);
			}
			if (IsDestroyed(owner))
			{
				return;
			}
			if (phase == TouchPhase.Moved)
			{
				owner.TouchMove(point);
			}
			else if (phase == TouchPhase.Ended)
			{
				owner.TouchEnd(point);
			}
			else
			{
				owner.TouchCancel(point);
			}
		}

		/// <summary>
		/// A listener that is a Unity object compares equal to null once destroyed.
		/// </summary>
		private static bool IsDestroyed(ITouchable listener)
		{
			Object o = listener as Object;
			return !ReferenceEquals(o, null) && o == null;
		}
	}
}
