/*
 * Loads scene 2 asynchronously while showing a progress bar and percentage, and runs a second
 * coroutine that changes the text to wait messages over time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class loading : MonoBehaviour {

	public RectTransform LoadPanel;
	public RectTransform LoadProgress;
	public Text LoadText;

    void Start()
    {
		StartCoroutine("DisplayLoadingScreen"); 
		StartCoroutine("Tips"); 
    }

	IEnumerator DisplayLoadingScreen() 
	{
		AsyncOperation async = Application.LoadLevelAsync(2);
 
 		while (!async.isDone)
		{
			LoadText.text = "Loading " + (int)((async.progress * 100))+ "%";
			// The bar width is the progress fraction of the panel width: progress 0.5 with a
			// 600-wide panel gives 300.
			LoadProgress.sizeDelta = new Vector2(async.progress * LoadPanel.sizeDelta.x ,LoadProgress.sizeDelta.y);
			Debug.Log("Loading - " + async.progress * 100 + "%");
			yield return null;
		}
	}

	/// <summary>
	/// The waits add up, so the messages appear at 1, 3, 6, 10 and 15 seconds.
	/// </summary>
	IEnumerator Tips() 
	{

		yield return new WaitForSeconds(1);
			LoadText.text = "Plaese, wait...";

		yield return new WaitForSeconds(2);
			LoadText.text = "Loading, wait...";

		yield return new WaitForSeconds(3);
			LoadText.text = "Just a minute...";

		yield return new WaitForSeconds(4);
			LoadText.text = "It almost done...";

		yield return new WaitForSeconds(5);
			LoadText.text = "Still, loading...";
		}
}
