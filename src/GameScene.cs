using UnityEngine;
using Core;

/// <summary>
/// Start and Update are empty and _setting is never assigned here.
/// </summary>
public class GameScene : MonoBehaviour
{
    Object _setting;
	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	}
}
