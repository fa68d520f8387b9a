/*
 * Keeps a list of UnityActionPool entries and runs each one whose id matches a call. Instance
 * finds or adds the component on ViewManager.Active's game object and caches it. _poolNames
 * mirrors the pool ids and is rebuilt after an add or remove and on each StoreList call. Removing
 * an entry also deletes its asset file under Resources/Action.
 */
using System;
using System.Collections.Generic;
using UIEditor.Core;
using UIEditor.Node;
using UnityEngine;
using System.Collections;
using System.IO;

namespace UIEditor.Act
{
	public class ActionStorer : MonoBehaviour, IActionHandler
	{
		ActionStorer()
		{
			
		}

		/// <summary>
		/// Folder of saved action assets; Remove deletes the file named id + ".asset" inside it.
		/// </summary>
		private static readonly string _actionsPath = Path.Combine (Application.dataPath, @"Resources/Action/");

		private static ActionStorer _instance = null;

		/// <summary>
		/// After the first lookup, later calls return the cached component without checking the
		/// game object again.
		/// </summary>
		public static ActionStorer Instance() 
		{
			if (_instance == null)
			{
				var mainGO = ViewManager.Active.gameObject;
				if (mainGO != null)
				{
					_instance = mainGO.GetComponent<ActionStorer> ();
				}
				if (_instance == null)
				{
					_instance = mainGO.AddComponent<ActionStorer>();				
				}
			}
			return _instance; 
		}

		[SerializeField]
		List<UnityActionPool> _pool = new List<UnityActionPool> ();
		List<string> _poolNames = new List<string>();


		public void AddActionToStore(UnityActionPool apl) 
		{
			if (apl != null)
			{
				_pool.Add(apl);
			}
			// Names are recalculated even for a null argument, which leaves the pool unchanged.
			CalcStoreList();
		}

		public void Clear()
		{
			_pool.Clear (); 
			_poolNames.Clear ();
		}

		/// <summary>
		/// Returns null when index is at or beyond Count, for example index 3 in a pool of 3.
		/// </summary>
		public UnityActionPool GetByIndex(int index) 
		{
			if (_pool.Count > index)
			{
				return _pool[index];
			}

			return null; 
		}

		public void Remove(UnityActionPool ap) 
		{
			if (ap != null)
			{
				File.Delete(_actionsPath + ap.id + ".asset");
				
				_pool.Remove(ap);

				CalcStoreList();
			}
		}

		/// <summary>
		/// Every entry with a matching id runs, so duplicate ids all run; no match does nothing.
		/// </summary>
		public void RunAction(ICall ic) {
			Debug.Log("RunAction " + ic.ActionIdWithStore);
			foreach (UnityActionPool p in _pool) {
				if (p.id == ic.ActionIdWithStore) {
					p.Run();
				}
			}
		}

		public string[] StoreList() 
		{
			CalcStoreList ();
			return _poolNames.ToArray ();
		}

		private void CalcStoreList()
		{
			_poolNames.Clear ();
			foreach (UnityActionPool p in _pool)
			{
				_poolNames.Add(p.id);
			}
		}

		public void LoadAsset() {
		}

		public void SaveLink() {
		}

		/// <summary>
		/// These explicit interface members forward to MonoBehaviour's coroutine methods, so
		/// coroutines can be started through IActionHandler.
		/// </summary>
		Coroutine IActionHandler.StartCoroutine(System.Collections.IEnumerator routine)
		{
			return base.StartCoroutine (routine);
		}

		Coroutine IActionHandler.StartCoroutine(string methodName)
		{
			return base.StartCoroutine (methodName);
		}
	}
}
