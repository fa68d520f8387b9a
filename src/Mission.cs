/*
 * Plain data holder for one mission's type, progress, target, reward and required level.
 */
using UnityEngine;

public class Mission : MonoBehaviour {
    public MissionType type;
    public int number;
    public bool isComplete;
    public int currentNumber;
    public int needNumber;
    public int coinsReward;
    public int idleItemNumber;
    public int needLevel;
}
