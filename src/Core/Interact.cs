/*
 * Routes pointer input to registered IProcessible targets. The instance is created lazily through
 * Instance and adds itself to Updater's loop, whose per-frame Poll turns either the left mouse
 * button (when Util.Settings.IsEditor) or each device touch into a position, phase and finger id.
 * NotifyListeners offers that event to the listeners layer by layer, in Layer enum order, and
 * stops at the first target whose Process returns true.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Core {
    /// <summary>
    /// Core.Interact checks if mouse or finger hit the certain IProcessible target.
    /// </summary>
    class Interact : IUpdatable {
        /// <summary>
        /// Singleton instance
        /// </summary>
        static Interact _instance;
        bool _mouseMoved;
        /// <summary>
        /// One list per Layer value, indexed by the layer cast to int; the lists are created on
        /// first access through Listeners.
        /// </summary>
        readonly List<IProcessible>[] _listeners = new List<IProcessible>[Enum.GetValues(typeof(Layer)).Length];

        Interact() {
            // Updater.Instance is assigned in Updater.Awake, so the first read of Instance has to
            // come after that Awake, or Updater.Instance is still null here.
            Updater.Instance.AddToLoop(this);
        }
        /// <returns>Core.Interact singleton instance</returns>
        public static Interact Instance {
            get { return _instance ?? (_instance = new Interact()); }
        }
        /// <returns>All listeners from all layers</returns>
        public List<IProcessible>[] Listeners {
            get {
                // All lists are created in one pass, so an empty first slot means none exist yet.
                if (_listeners[0] == null) {
                    for (int i = 0; i < _listeners.Length; ++i) {
                        _listeners[i] = new List<IProcessible>();
                    }
                }
                return _listeners;
            }
        }
        /// <summary>
        /// Adds IProcessible target
        /// </summary>
        /// <param name="listener">Listener to add to loop.</param>
        public void AddListener(IProcessible listener) {
            // The listener's own Layer picks the list, and a listener already in it is not added
            // twice.
            if (!Listeners[(int)listener.Layer].Contains(listener)) {
                Listeners[(int)listener.Layer].Add(listener);
            }
        }
        /// <summary>
        /// Removes IProcessible target
        /// </summary>
        /// <param name="listener">Listener to remove from loop.</param>
        public void RemoveListener(IProcessible listener) {
            // Stops after the first successful removal, so only one layer's list is changed.
            foreach (List<IProcessible> layer in Listeners) {
                if (layer.Remove(listener)) {
                    return;
                }
            }
        }
        /// <summary>
        /// Starts processing of touch points
        /// </summary>
        public void Poll(float dt) {
            // In the editor the mouse stands in for finger 0.
            if (Util.Settings.IsEditor) {
                Vector2 screenTouchPoint = Input.mousePosition;
                if (Input.GetMouseButtonDown(0)) {
                    // Moved is sent only after a press was seen here, so a button already held
                    // when polling starts sends no Moved.
                    _mouseMoved = true;
                    NotifyListeners(screenTouchPoint, TouchPhase.Began, 0);
                } else if (Input.GetMouseButton(0) && _mouseMoved) {
                    NotifyListeners(screenTouchPoint, TouchPhase.Moved, 0);
                }
                // Checked apart from Down so a press and release in one frame still send both
                // Began and Ended.
                if (Input.GetMouseButtonUp(0)) {
                    _mouseMoved = false;
                    NotifyListeners(screenTouchPoint, TouchPhase.Ended, 0);
                }
            } else {
                foreach (Touch touch in Input.touches) {
                    Vector2 screenTouchPoint = touch.position;

                    switch (touch.phase) {
                        case TouchPhase.Began: {
                            NotifyListeners(screenTouchPoint, TouchPhase.Began, touch.fingerId);
                            break;
                        }

                        case TouchPhase.Moved: {
                            NotifyListeners(screenTouchPoint, TouchPhase.Moved, touch.fingerId);
                            break;
                        }

                        case TouchPhase.Ended: {
                            NotifyListeners(screenTouchPoint, TouchPhase.Ended, touch.fingerId);
                            break;
                        }

                        // Cancelled touches are reported as Ended; Stationary touches send
                        // nothing.
                        case TouchPhase.Canceled: {
                            NotifyListeners(screenTouchPoint, TouchPhase.Ended, touch.fingerId);
                            break;
                        }
                    }
                }
            }
        }

        void NotifyListeners(Vector2 screenTouchPoint, TouchPhase touchPhase, int fingerId) {
            foreach (List<IProcessible> layer in Listeners) {
                foreach (IProcessible target in layer) {
                    // The first target returning true consumes the event; later targets in this
                    // layer and all later layers are skipped.
                    if (target.Process(screenTouchPoint, touchPhase, fingerId)) {
                        return;
                    }
                }
            }
        }
    }
}
