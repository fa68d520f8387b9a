/*
 * Splash screen that loads scene 1 after one second, or at once on a mouse click.
 */
using UnityEngine;
using System.Collections;

public class splashScreen : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine(delayStart(1));
	}
	void Update()
	{
		// A press on any frame loads scene 1 without waiting for the delay.
		if(Input.GetMouseButtonDown(0))
		{
			LoadStartLevel();
		}
	}

	IEnumerator delayStart(int sec)
	{
		yield return new WaitForSeconds(sec);
		Application.LoadLevel(1);
	}

	void LoadStartLevel()
	{
		Application.LoadLevel(1);
	}
}
