/*
 * Inspector references for one hint entry's images, mask, number and name.
 */
using UnityEngine;

public class HintItem : MonoBehaviour
{
    public GameObject lockImage;
    public GameObject timerImage;
    public GameObject mask;

    public int number;

    public string name;
}
