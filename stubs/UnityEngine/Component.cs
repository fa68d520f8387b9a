// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): components of a GameObject, `enabled`,
// and coroutines run by the stand-in's frame loop (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public Component GetComponent(string t) { return go.GetComponent(t); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public Component[] GetComponents(Type t) { return go.GetComponents(t); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string method) { go.SendMessage(method); }
        public void SendMessage(string method, object value) { go.SendMessage(method, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (go != null && go.activeInHierarchy && awoken) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, (string)null); }

        /// <summary>
        /// Here the delayed call runs as a coroutine, so StopAllCoroutines cancels it, and on an
        /// inactive object it logs an error instead of being scheduled. In Unity, Invoke is kept
        /// apart from coroutines and is cancelled with CancelInvoke.
        /// </summary>
        public void Invoke(string methodName, float time) { StartCoroutine(Engine.InvokeLater(this, methodName, time)); }
    }
}
