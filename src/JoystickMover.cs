/*
 * Each frame, one SJoystick moves the object along its local x and z. The other's x axis turns it
 * about y. Both are scaled by frame time, so the speeds are per second.
 */
using System;
using UnityEngine;

[Serializable]
public class JoystickMover : MonoBehaviour
{
	public SJoystick moveJoystick;

	public SJoystick rotateJoystick;

	public int rotSpeed;

	public int moveSpeed;

	public JoystickMover()
	{
		rotSpeed = 80;
		moveSpeed = 6;
	}

	public virtual void Update()
	{
		Vector2 moveAxis = moveJoystick.GetAxis();
		Vector2 rotateAxis = rotateJoystick.GetAxis();
		transform.Translate(moveAxis.x * moveSpeed * Time.deltaTime, 0f, moveAxis.y * moveSpeed * Time.deltaTime);
		transform.Rotate(0f, rotateAxis.x * Time.deltaTime * rotSpeed, 0f);
	}

	public virtual void Main()
	{
	}
}
