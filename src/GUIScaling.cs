/*
 * Rescales the GUITexture on this object once at start, from the layout resolution in
 * GameWindowResolition to the real screen size. Width, height and x are multiplied by the
 * horizontal ratio and y by the vertical one.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIScaling : MonoBehaviour
{
	private GUITexture texture;

	public Vector2 GameWindowResolition;

	private Vector2 screenSize;

	private float scaleX;

	private float scaleY;

	public GUIScaling()
	{
	}

	public virtual void Start()
	{
		texture = (GUITexture)GetComponent(typeof(GUITexture));
		// Example: a 1920x1080 screen with a 960x540 layout gives both ratios 2. A zero layout
		// component makes the ratio infinite or NaN.
		screenSize = new Vector2(Screen.width, Screen.height);
		scaleX = screenSize.x / GameWindowResolition.x;
		scaleY = screenSize.y / GameWindowResolition.y;
		// pixelInset is a struct property, so each field is changed on a copy and then written
		// back.
		Rect inset = texture.pixelInset;
		inset.width = texture.pixelInset.width * scaleX;
		texture.pixelInset = inset;
		inset = texture.pixelInset;
		inset.height = texture.pixelInset.height * scaleX;
		texture.pixelInset = inset;
		inset = texture.pixelInset;
		inset.x = texture.pixelInset.x * scaleX;
		texture.pixelInset = inset;
		inset = texture.pixelInset;
		inset.y = texture.pixelInset.y * scaleY;
		texture.pixelInset = inset;
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
