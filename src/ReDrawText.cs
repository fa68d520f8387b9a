using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks the Text dirty every frame to force it to be rebuilt constantly.
/// </summary>
public class ReDrawText : MonoBehaviour
{
    Text text;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        if (text != null) { text.SetAllDirty(); }
    }

    // Update is called once per frame
    void Update()
    {
        if (text != null) { text.SetAllDirty(); }
    }
}
