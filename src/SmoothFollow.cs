/*
 * Camera follow that runs after movement each frame. It eases its yaw and height toward the
 * target's, sits distance behind the target along the eased yaw, and looks at it.
 * CalculateDistances reloads distance and height from Settings.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;

	public float distance;

	public float height;

	public float heightDamping;

	public float rotationDamping;

	public Settings settings;

	public SmoothFollow()
	{
		distance = 10f;
		height = 5f;
		heightDamping = 2f;
		rotationDamping = 3f;
	}

	public virtual void LateUpdate()
	{
		if (!target)
		{
			return;
		}

		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		// Damping times frame time is the fraction of the gap closed per frame; for example, 3 ×
		// 0.02 s closes 6% of the yaw gap. LerpAngle takes the short way round 360.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
		transform.position = target.position;
		transform.position -= (currentRotation * Vector3.forward) * distance;
		Vector3 position = transform.position;
		position.y = currentHeight;
		transform.position = position;
		transform.LookAt(target);
	}

	/// <summary>
	/// After a plane change: follows the new target at the distance and height Settings gives for it.
	/// </summary>
	public virtual void SwitchPlane()
	{
		target = settings.target;
		CalculateDistances();
	}

	public virtual void CalculateDistances()
	{
		distance = settings.getFollowDistance();
		height = settings.getFollowHeight();
	}

	public virtual void Main()
	{
	}
}
