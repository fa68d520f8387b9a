/*
 * Two minutes after Start, moves this object to a fixed position with iTween; findLocation only
 * stores a string.
 */
using UnityEngine;
using System.Collections;
public class Chel_script : MonoBehaviour {

    public string location = "None";
	void Start () {
        StartCoroutine(Delay());
	}
	
	void Update () {
	}
    IEnumerator Delay() {
        yield return new WaitForSeconds(120);
        Chel_Apear();
    }
    void Chel_Apear() {
        // The tween moves the object to this point over one second.
        iTween.MoveTo(gameObject, new Vector3(50, -90, -10), 1f);
    }
    public void findLocation(string s) {
        location = s;
    }
    void OnGUI () {
        
	}
}
