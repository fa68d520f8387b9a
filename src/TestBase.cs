using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestBase : MonoBehaviour {
    protected int buttonHeight = 60;
    /// <summary>
    /// Read once in Awake, as the engine allows no screen query while the component is
    /// constructed, so later resolution changes do not affect it.
    /// </summary>
    protected int mainWindowWidth;
    protected string status = string.Empty;

    void Awake() {
        mainWindowWidth = Screen.width - 120;
    }

    protected bool Button(string label) {
        return GUILayout.Button(label, new GUILayoutOption[] {
            GUILayout.MinHeight(buttonHeight),
            GUILayout.MaxWidth(mainWindowWidth)
        });
    }

    /// <summary>
    /// Resumes only after the end of the current frame, then one more frame later.
    /// </summary>
    protected IEnumerator CreateAttach() {
        yield return new WaitForEndOfFrame();
        yield return null;
    }
}
