/*
 * Makes an object blink by alternating two coroutines: Show turns the renderer on and plays the
 * clip, and Hide stops the clip and turns the renderer off. Each hidden spell lasts _timeHide plus
 * or minus deviationTime, at least 0.01 seconds. Both coroutines measure time with _currentTime,
 * which Update advances only while not paused, so pausing freezes the cycle. All started instances
 * are kept in a static list so the static Pause setter can switch them together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UIEditor;
using UIEditor.IO;
using UIEditor.Util;
using UnityEngine;

[RequireComponent(typeof (Animation))]
public class BlinkObject : MonoBehaviour
{
    [SerializeField] private AnimationClip anim;

    [SerializeField] private float _startPosition = 0.0f;

    [SerializeField] private float _timeHide = 2.0f;
    [SerializeField] private float deviationTime = 0.1f;


    float _currentTime = 0.0f;

	bool _pause = false;

    /// <summary>
    /// Objects are added in Start only when a clip is set, and removed in OnDestroy.
    /// </summary>
    public static ArrayList _blinks = new ArrayList();
    void Start()
    {
        if (anim == null)
            return;

        _blinks.Add(this);
        GetComponent<Animation>()[anim.name].time = _startPosition;

        // With the defaults 2.0 and 0.1 the duration falls between 1.9 and 2.1 seconds.
        float time = Mathf.Max(0.01f, _timeHide + UnityEngine.Random.Range(-deviationTime, deviationTime));

        if (time > anim.length)
        {
            StartCoroutine("Hide", time - anim.length);
        }
        else
        {
            anim.frameRate = time;

			StartCoroutine("Show", anim.length - _startPosition - time);
        }
    }

	void OnDestroy()
	{
		_blinks.Remove(this);
	}

	public static bool Pause
	{
		set
		{
			foreach( BlinkObject blink in _blinks )
				blink.Enabled = !value;
		}
	}

    void Update()
    {
        if (!_pause)
            _currentTime += Time.deltaTime;
    }

	public bool Enabled
	{
		get { return !_pause; }
		set
		{
			enabled = value;	
			GetComponent<Animation>().enabled = value;
			_pause = !value;
		}
	} 

    IEnumerator Show(float time)
    {
        GetComponent<Renderer>().enabled = true;
        GetComponent<Animation>().Play(anim.name);
        _currentTime = 0.0f;

        // Time is checked every 0.1 seconds, so a spell ends on the first check after its time is
        // reached.
        while (_currentTime < time)
        {
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine("Hide", Mathf.Max(0.01f, _timeHide + UnityEngine.Random.Range(-deviationTime, deviationTime)));
    }

    IEnumerator Hide(float time)
    {
        GetComponent<Animation>().Stop();
        GetComponent<Renderer>().enabled = false;
        _currentTime = 0.0f;

        while (_currentTime < time)
        {
            yield return new WaitForSeconds(0.1f);
        }

        StartCoroutine("Show", anim.length);
	} 
}
