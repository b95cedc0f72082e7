/*
 * Lifts the runway toward floatDistance as the plane climbs, and snaps it back to its start height
 * while the plane is grounded.
 */
using System;
using UnityEngine;

[Serializable]
public class RunwayZFightFix : MonoBehaviour
{
	public Settings settings;

	public float origY;

	public float floatDistance;

	public RunwayZFightFix()
	{
	}

	public virtual void Start()
	{
		settings = (Settings)GameObject.Find("Settings").GetComponent(typeof(Settings));
		origY = transform.position.y;
	}

	public virtual void Update()
	{
		if (settings.planeMovement.grounded)
		{
			Vector3 position = transform.position;
			position.y = origY;
			transform.position = position;
		}
		else
		{
			// The 0.001 factor reaches full float 1000 units above the runway's current height,
			// and Lerp clamps beyond that. For example, 500 above gives half.
			float floatY = Mathf.Lerp(origY, origY + floatDistance, (settings.planeMovement.transform.position.y - transform.position.y) * 0.001f);
			Vector3 position = transform.position;
			position.y = floatY;
			transform.position = position;
		}
	}

	public virtual void Main()
	{
	}
}
