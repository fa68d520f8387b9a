/*
 * Sets the attached camera's viewport on Start to a centered rect 0.75 of screen width, scaled by
 * 0.9 when the aspect ratio is at least 0.75.
 */
using UnityEngine;

public class SaveFieldCamera : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		float mult = 1f;

		if((float)Screen.width/(float)Screen.height >= 0.75f)
		{
			mult = 0.9f;
		}

		float width = 0.75f*(mult);
		float height = 0.75f*Screen.width/Screen.height*mult;
		float x = (1f-width)/2;
		float y = (float)(175*Screen.width)/(float)(Screen.height*600) * mult;

		gameObject.GetComponent<Camera>().rect = new Rect(x, y, width, height);
	}
}
