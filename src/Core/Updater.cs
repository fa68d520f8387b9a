using System.Collections.Generic;

using UnityEngine;

namespace Core {
    /// <summary>
    /// Core.Updater calls Update method once per frame.
    /// </summary>
    class Updater : MonoBehaviour {
        /// <summary>
        /// Singleton instance
        /// </summary>
        static Updater _instance;
        readonly List<IUpdatable> _members = new List<IUpdatable>();
        /// <returns>Core.Updater singleton instance</returns>
        public static Updater Instance {
            get { return _instance; }
        }
        void Awake() {
            Application.targetFrameRate = 60;
            // Only the Updater on the main camera becomes the instance. Interact needs this set
            // before its first use.
            _instance = Camera.main.GetComponent<Updater>();
        }
        /// <summary>
        /// Adds IUpdatable member to the updates loop
        /// </summary>
        /// <param name="member">Member to update.</param>
        public void AddToLoop(IUpdatable member) {
            if (!_members.Contains(member)) {
                _members.Add(member);
            }
        }
        /// <summary>
        /// Removes IUpdatable member from the updates loop
        /// </summary>
        /// <param name="member">Member to remove from updates.</param>
        public void RemoveFromLoop(IUpdatable member) {
            _members.Remove(member);
        }
        void Update() {
            // Members must not join or leave the loop from inside Poll, because changing the list
            // during foreach throws.
            foreach (IUpdatable member in _members) {
                member.Poll(Time.deltaTime);
            }
        }
    }
}
