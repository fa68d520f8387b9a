// Stand-in for iTween: MoveTo slides the target's position to the given point in a straight line over the given time (advanced by Time.deltaTime each frame), then the tween removes itself.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.time = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        transform.position = from + (to - from) * t;
        if (t >= 1f) Destroy(this);
    }
}
