/*
 * Rotates its transform from x and y input. Yaw adds to the current angle with no limit, while
 * pitch is accumulated in rotationY and clamped between minimumY and maximumY.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour 
{

	private float rotationY = 0;

	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;

	public void Rotate(float x, float y)
	{
		float rotationX = transform.localEulerAngles.y + x * sensitivityX;
	
		rotationY += y * sensitivityY;
		rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
	
		transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
	}
}
