/*
 * Holds a settable acceleration vector on a singleton created on first use of Instance.
 */
using UIEditor.IO;
using UIEditor.Util;
using UnityEngine;

public class AccelerateSimulation : MonoBehaviour
{
    [SerializeField] private Vector3 _acceleration = Vector3.zero;

    public Vector3 Acceleration
    {
        get { return _acceleration; }
        set { _acceleration = value; }
    }

    static AccelerateSimulation _instance = null;

    public static AccelerateSimulation Instance
    {
        get
        {
            // Only the cached field is checked, so a component already placed in a scene is not
            // found and a new GameObject is made anyway.
            if (_instance == null)
            {
                var obj = new GameObject("AccelerateSimulation");
                _instance = obj.AddComponent<AccelerateSimulation>();
            }

            return _instance;
        }
    }
}
