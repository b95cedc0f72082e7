/*
 * Turns a GUITexture into a touch button. Each frame Update scans the touches: a touch that begins
 * on it shows the down texture and sets ButtonPressed, and the end of that same finger's touch
 * restores the up texture. Other code polls isButtonDown.
 */
using System;
using UnityEngine;

[Serializable]
public class SButton : MonoBehaviour
{
	public Texture2D upState;

	public Texture2D downState;

	private GUITexture buttonTexture;

	public bool ButtonPressed;

	/// <summary>
	/// The finger that pressed the button. It starts at 0, so before any press the end of finger
	/// 0's touch also releases the button.
	/// </summary>
	private int fingerId;

	public virtual void Start()
	{
		buttonTexture = (GUITexture)GetComponent(typeof(GUITexture));
	}

	public virtual void Update()
	{
		// With no touches, the button keeps its last state.
		if (Input.touches.Length > 0)
		{
			int i = 0;
			Touch[] touches = Input.touches;
			int length = touches.Length;
			for (; i < length; i++)
			{
				// A touch beginning on the button presses it, and the end of that touch releases it.
				if ((touches[i].phase == TouchPhase.Began) && guiTexture.HitTest(touches[i].position))
				{
					buttonTexture.texture = downState;
					ButtonPressed = true;
					fingerId = touches[i].fingerId;
				}
				else if ((touches[i].phase == TouchPhase.Ended) && (touches[i].fingerId == fingerId))
				{
					buttonTexture.texture = upState;
					ButtonPressed = false;
				}
			}
		}
	}

	public virtual bool isButtonDown()
	{
		return ButtonPressed;
	}

	public virtual void Main()
	{
	}
}
