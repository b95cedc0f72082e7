/*
 * One gallery entry: its label, the model to instantiate, and the spawned instance.
 */
using System;
using UnityEngine;

[Serializable]
public class gallery_item
{
	public string name;

	public Transform model;

	public Transform pointer;

	public gallery_item()
	{
		name = string.Empty;
	}
}
