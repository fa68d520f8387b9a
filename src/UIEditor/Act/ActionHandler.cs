using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UIEditor.Node;

namespace UIEditor.Act{
	// ActionHandler is MonoBehavior
	// define the Function used for test
	public enum CompareToType{
		TypeObject = 0,
		Value = 1,
	}

	public enum CompareType{
		Equal = 0,
		NotEqual = 1,
		Less = 2,
		More = 3,
	}

	public interface IActionHandler{
		// should define a run method which going to get a key or script to go
		void RunAction(ICall ic);
		/// <summary>
		/// These two signatures match MonoBehaviour's own, so a MonoBehaviour implementing this
		/// interface satisfies them with its inherited methods.
		/// </summary>
		Coroutine StartCoroutine(IEnumerator routine);
		Coroutine StartCoroutine(string methodName);
	}
}
