using UIEditor;

using UIEditor.IO;
using UIEditor.Util;
using UnityEngine;

/// <summary>
/// Простейший класс для создание эффект dump при акселирации
/// </summary>
public class AccelerateObject : MonoBehaviour
{
	[SerializeField] private bool isEnable;

	Vector2 diff_accel = Vector2.zero;
	Vector2 update_accel = Vector2.zero;
	Vector2 startPosition = Vector2.zero;
	[SerializeField] Vector2 koef = Vector2.zero;
	// коэффициент ослабления пружины

	[SerializeField]
    float dump = 5f / 100;

	// Use this for initialization
	void Start()
	{
		startPosition = transform.localPosition;
		// Enabled on start whatever the inspector value.
		isEnable = true;
	}
    
    public void SetKoef(float x, float y)
	{
		koef.x = x;
        koef.y = y;
	}

	public void Pause()
	{
		isEnable = false;
	}

	public void Resume()
	{
		isEnable = true;
	}

	// Update is called once per frame
	void Update()
	{
		if ( isEnable == false )
			return;

        didAccelerate(Input.acceleration * 1000);
		// Each frame, update_accel closes dump (5%) of the gap to the latest reading, and the
		// object moves by that step times koef. A jump from 0 to 200 gives steps of 10, then 9.5,
		// and so on. The easing is per frame.
		Vector2 _dump_vector = new Vector2((diff_accel.x - update_accel.x) * dump, (diff_accel.y - update_accel.y) * dump);
		update_accel += _dump_vector;

		transform.Translate(_dump_vector.x * koef.x, _dump_vector.y * koef.y, 0, Space.Self);
	}

	

	public void didAccelerate(Vector3 _acc)
	{
	    diff_accel = _acc;
	}
}
