/*
 * Rotates its object from touches delivered by TouchProcessor. Its bounds check accepts every
 * point, so it reacts to touches anywhere on screen. Each move either turns the object about the
 * camera's up and right axes by the drag delta, or, when haveFirstTouch is set, twists it about
 * the camera's forward axis by the change in the touch point's angle.
 */
using UIEditor.Core;
using UIEditor.Node;
using UnityEngine;


public class RotateObject : MonoBehaviour, ITouchable 
{
	public float sensitivityX = 15F;
    public float sensitivityY = 15F;
    public float sensitivityZ = 1F;
    [SerializeField]
    Transform cameraTm;
    [SerializeField]
    Vector2 _prevPos = Vector2.zero;
    [SerializeField]
    Vector2 _offsetMove = Vector2.zero;
    [SerializeField]
    bool haveFirstTouch = false;
    /// <summary>
    /// Angle in radians, from Asin of the normalized touch x; the twist mode measures each move
    /// against it.
    /// </summary>
    float _prevAngle;
	// Use this for initialization
	void Start () 
	{
        TouchProcessor.Instance.AddListener(this, 1);
        // Falls back to the main camera, so rotations follow the view's axes.
        if (cameraTm == null)
        {
		    cameraTm = Camera.main.transform;
        }
	}

    void RotateXY(Vector2 _angle)
    {
        // Horizontal drag turns about the camera's up axis (negated) and vertical drag about its
        // right axis. Example: a 10-pixel horizontal drag at sensitivity 15 gives 150 degrees,
        // passed as about 2.62 radians.
        transform.RotateAroundLocal(cameraTm.up, -Mathf.Deg2Rad * _angle.x * sensitivityX);
        transform.RotateAroundLocal(cameraTm.right, Mathf.Deg2Rad * _angle.y * sensitivityY);
    }

	public Bounds GetTouchableBound ()
	{
		return new Bounds();
	}

	public bool IsPointInBound (Vector2 point)
	{
		return true;
	}

	/// <summary>
	/// Always reports true; the setter ignores its value.
	/// </summary>
	public bool IsTouchable 
	{
		get	{ return true; }
		set {  }
	}

	public bool TouchBegan (Vector2 touchPoint)
	{
        // Records the starting angle and position, so the first move measures from this touch
        // instead of a previous one.
        _prevAngle = Mathf.Asin(touchPoint.normalized.x);
        _prevPos = touchPoint;
		return true;
	}

	public bool TouchMove (Vector2 touchPoint)
	{
        _offsetMove = touchPoint - _prevPos;
        if (haveFirstTouch)
        {
            float angle = Mathf.Asin(touchPoint.normalized.x);
            float offset = angle - _prevAngle;
            // Asin of x alone gives the same angle in the upper and lower halves, so the change is
            // flipped when y is positive to keep the twist direction consistent around the circle.
            if (touchPoint.normalized.y > 0)
            {
                offset *= -1;
            }
            transform.RotateAroundLocal(cameraTm.forward, offset * sensitivityZ);
            _prevAngle = angle;
        }
        else
        {
            RotateXY(touchPoint - _prevPos);
        }
        // Position is updated in both modes, so each drag delta measures only the latest movement.
        _prevPos = touchPoint;
		return true;
	}

	public void TouchEnd (Vector2 touchPoint)
	{

	}

	public void TouchCancel (Vector2 touchPoint)
	{

	}
    
}
