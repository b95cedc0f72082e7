using System;
using UnityEngine;

[Serializable]
public class GUIScaling : MonoBehaviour
{
	private GUITexture g;

	public Vector2 GameWindowResolition;

	private Vector2 rres;

	private float x;

	private float y;

	public GUIScaling()
	{
	}

	public virtual void Start()
	{
		g = (GUITexture)GetComponent(typeof(GUITexture));
		rres = new Vector2((float)Screen.width, (float)Screen.height);
		// Scale factors compare the real screen with the resolution the layout was designed for; a
		// zero design size gives an infinite factor.
		x = rres.x / GameWindowResolition.x;
		y = rres.y / GameWindowResolition.y;
		Rect inset = g.pixelInset;
		inset.width = g.pixelInset.width * x;
		g.pixelInset = inset;
		inset = g.pixelInset;
		// Height uses the horizontal factor as well, which keeps the texture's aspect ratio.
		inset.height = g.pixelInset.height * x;
		g.pixelInset = inset;
		inset = g.pixelInset;
		inset.x = g.pixelInset.x * x;
		g.pixelInset = inset;
		inset = g.pixelInset;
		inset.y = g.pixelInset.y * y;
		g.pixelInset = inset;
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
