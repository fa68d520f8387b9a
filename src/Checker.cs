/*
 * MonoBehaviour whose empty Start and Update hooks give it no behaviour.
 */
using UnityEngine;

public class Checker : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
