/*
 * Turns the object by dragging touches on the right half of the screen. An x drag yaws and a y
 * drag pitches.
 */
using System;
using UnityEngine;

[Serializable]
public class TouchLook : MonoBehaviour
{
	public float sensitivityX;

	public float sensitivityY;

	public bool invertX;

	public bool invertY;

	public TouchLook()
	{
		sensitivityX = 20;
		sensitivityY = 20;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		Rect rect = new Rect(Screen.width / 2, 0, Screen.width / 2, Screen.height);
		if (Input.touches.Length > 0)
		{
			int i = 0;
			Touch[] touches = Input.touches;
			int length = touches.Length;
			for (; i < length; i++)
			{
				if ((touches[i].phase == TouchPhase.Moved) && rect.Contains(touches[i].position))
				{
					Vector2 deltaPosition = touches[i].deltaPosition;
					float yaw = deltaPosition.x * sensitivityX * Time.deltaTime;
					// Signs are flipped unless inverted; for example, a 10-pixel x drag at
					// sensitivity 20 and 0.02 s gives a yaw change of -4 degrees. Each moving
					// touch in the area adds its own turn.
					yaw = !invertX ? yaw * -1 : yaw;
					float pitch = deltaPosition.y * sensitivityY * Time.deltaTime;
					pitch = !invertY ? pitch * -1 : pitch;
					transform.localEulerAngles = transform.localEulerAngles + new Vector3(pitch, yaw, 0f);
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
