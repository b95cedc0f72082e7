/*
 * Spins the object about the axis weights x, y and z each frame. It uses a fixed speed, or a rate
 * derived from the plane's speed when speed is -1.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateProp : MonoBehaviour
{
	public PlaneMovement planeMovement;

	public float speed;

	public bool started;

	public float rampUpRatio;

	public float x;

	public float y;

	public float z;

	public bool addRandomVal;

	public RotateProp()
	{
		speed = -1;
	}

	public virtual void Start()
	{
		if (Locks.device == Device.AndroidPhone || Locks.device == Device.iPhone)
		{
			addRandomVal = true;
		}
	}

	public virtual void Update()
	{
		float rotationSpeed;
		if (speed == -1)
		{
			// Example: plane speed 2000 gives 2600 degrees per second, within the 1500 to 3100
			// bounds. On phones this is scaled by a new random 0 to 1 factor every frame.
			rotationSpeed = Mathf.Clamp(planeMovement.speed * 1.3f, 1500f, 3100f);
			if (addRandomVal)
			{
				rotationSpeed *= UnityEngine.Random.value;
			}
		}
		else
		{
			rotationSpeed = speed;
		}

		float angle = rotationSpeed * Time.deltaTime;
		transform.Rotate(x * angle, y * angle, z * angle);
	}

	public virtual void Main()
	{
	}
}
