/*
 * Shows rotating messages in a UI Text. Start adds three messages and plays the Animation every 15
 * seconds while isUpdate holds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Util;
using UnityEngine.UI;

public class RunningLine : MonoBehaviour 
{
    public int number;
    public List<string> Texts;
    public bool isUpdate = true;

	void Start ()
    {
        StartCoroutine(UpdaeLine()); 
        Texts.Add("2048 idle cool game for all...");
        Texts.Add("Drip Full Capacity to get 1 Coin...");
        Texts.Add("LevelUp to get 1 Coin...");
	}

    IEnumerator UpdaeLine()
    {
        while (isUpdate)
        {
            yield return new WaitForSeconds(15);
            GetComponent<Animation>().Play();
        }
    }

    public void LineNextText()
    {
        number++;
        // Wraps to the first message after the last.
        if (number >= Texts.Count) { number = 0; }
        GetComponent<Text>().text = Texts[number];
    }
}
