/*
 * Walks a CharacterController with a joystick in the fixed step, steering relative to the main
 * camera's orientation and pulling it down with gravity.
 */
using System;
using UnityEngine;

[Serializable]
public class JoystickWalker : MonoBehaviour
{
	public SJoystick moveJoystick;

	public SButton button;

	public float speed;

	public float jumpSpeed;

	public float gravity;

	private Vector3 moveDirection;

	private bool grounded;

	public JoystickWalker()
	{
		speed = 6f;
		jumpSpeed = 8f;
		gravity = 20f;
		moveDirection = Vector3.zero;
	}

	public virtual void Update()
	{
	}

	public virtual void FixedUpdate()
	{
		Vector2 axis = moveJoystick.GetAxis();
		if (grounded)
		{
			// Horizontal velocity is only re-read while grounded. In the air the object keeps its
			// last velocity, and y keeps dropping by gravity each step.
			moveDirection = new Vector3(axis.x * Time.deltaTime * 30, 0f, axis.y * Time.deltaTime * 30);
			moveDirection = Camera.mainCamera.transform.TransformDirection(moveDirection);
			moveDirection *= speed;
		}

		moveDirection.y -= gravity * Time.deltaTime;
		CharacterController characterController = (CharacterController)GetComponent(typeof(CharacterController));
		CollisionFlags collisionFlags = characterController.Move(moveDirection * Time.deltaTime);
		// Grounded comes from this Move call's below-collision flag, so the next step acts on it.
		grounded = ((collisionFlags & CollisionFlags.Below) != 0);
	}

	public virtual void Main()
	{
	}
}
