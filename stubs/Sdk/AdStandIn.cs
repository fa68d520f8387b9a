// Stand-in helper for the ad network (and billing) stand-ins: a hidden object that runs an SDK's answer on the next frame, and the life of a shown test ad.
using System;
using System.Collections;
using UnityEngine;

internal sealed class AdStandIn : MonoBehaviour
{
    // Runs the step on the next frame, from an object of its own that survives a scene load and goes away afterwards.
    internal static void Later(Action step)
    {
        var go = new GameObject("AdStandIn");
        UnityEngine.Object.DontDestroyOnLoad(go);
        var runner = go.AddComponent<AdStandIn>();
        runner.StartCoroutine(runner.Run(step));
    }

    // A shown test ad: `shown` now; on the next frame `clicked` if AdTest.ClickNext was set (it is reset here), then `closed`.
    internal static void Show(string ad, Action shown, Action clicked, Action closed)
    {
        bool click = AdTest.ClickNext;
        AdTest.ClickNext = false;
        Debug.Log(ad + ": test ad shown");
        shown?.Invoke();
        Later(() =>
        {
            if (click)
            {
                Debug.Log(ad + ": test ad clicked");
                clicked?.Invoke();
            }
            Debug.Log(ad + ": test ad closed");
            closed?.Invoke();
        });
    }

    IEnumerator Run(Action step)
    {
        yield return null;
        try { step(); }
        finally { Destroy(gameObject); }
    }
}
