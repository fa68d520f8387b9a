using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestBase : MonoBehaviour {
    protected int buttonHeight = 60;
    /// <summary>
    /// Read once when the component is created, so later resolution changes do not affect it.
    /// </summary>
    protected int mainWindowWidth = Screen.width - 120;
    protected string status = string.Empty;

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
