using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks the Image dirty every frame to force it to be rebuilt constantly.
/// </summary>
public class ReDrawObject : MonoBehaviour
{
    Image image;

    // Use this for initialization
    void Start()
    {
        image = GetComponent<Image>();
        if (image != null) { image.SetAllDirty(); }
    }

    // Update is called once per frame
    void Update()
    {
        if (image != null) { image.SetAllDirty(); }
	}
}
