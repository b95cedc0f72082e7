/*
 * Shows a row of instantiated models spaced along x and slides the row so the shown one sits at
 * the origin. The OnGUI buttons change the requested index or load other gallery scenes.
 * update_position walks the shown index one animated step at a time toward the request.
 */
using System;
using UnityEngine;

[Serializable]
public class gallery_script : MonoBehaviour
{
	public bool rotate;

	public gallery_item[] gallery_items;

	private float timer;

	private int current_item;

	private int go_to_item;

	private int old_go_to_item;

	public float distance;

	public Font font;

	public gallery_script()
	{
		rotate = true;
		timer = 1;
		distance = 2;
	}

	public virtual void update_position()
	{
		// Clamping here lets Next and Previous run past the ends freely.
		current_item = Mathf.Clamp(current_item, 0, gallery_items.Length - 1);
		// A new step starts only once the previous one has finished, so several clicks play out as
		// successive steps.
		if ((current_item != go_to_item) && (timer == 1))
		{
			old_go_to_item = go_to_item;
			timer = 0;
			if (go_to_item < current_item)
			{
				go_to_item++;
			}

			if (go_to_item > current_item)
			{
				go_to_item--;
			}
		}

		// timer runs from 0 to 1 in about a third of a second.
		timer = Mathf.Min(timer + (Time.deltaTime * 3), 1f);
		int i = 0;
		for (; i < gallery_items.Length; i++)
		{
			// Example: with distance 2, stepping from 0 to 1 slides item 1 from x 2 to 0 and item
			// 0 from 0 to -2.
			gallery_items[i].pointer.position = new Vector3(Mathf.Lerp((i - old_go_to_item) * distance, (i - go_to_item) * distance, timer), 0f, 0f);
			if (rotate)
			{
				Vector3 angles = gallery_items[i].pointer.eulerAngles;
				// Spinning uses total time, so all models share one angle that turns 26 degrees
				// per second.
				angles.y = Time.time * 26;
				gallery_items[i].pointer.eulerAngles = angles;
			}
			else
			{
				Vector3 angles = gallery_items[i].pointer.eulerAngles;
				angles.y = 90;
				gallery_items[i].pointer.eulerAngles = angles;
			}
		}
	}

	public virtual void Start()
	{
		int i = 0;
		for (; i < gallery_items.Length; i++)
		{
			// Instances start at the spacing for index 0.
			gallery_items[i].pointer = (Transform)Instantiate(gallery_items[i].model, new Vector3(i * distance, 0f, 0f), Quaternion.identity);
		}
	}

	public virtual void Update()
	{
		update_position();
	}

	public virtual void OnGUI()
	{
		GUI.skin.font = null;
		GUI.color = Color.white;
		if (GUI.Button(new Rect(10, Screen.height - 30, 100, 30), "Items"))
		{
			Application.LoadLevel("gallery");
		}

		if (GUI.Button(new Rect(120, Screen.height - 30, 100, 30), "Animations"))
		{
			Application.LoadLevel("gallery 2");
		}

		if (GUI.Button(new Rect(230, Screen.height - 30, 100, 30), "Shells"))
		{
			Application.LoadLevel("gallery 3");
		}

		if (GUI.Button(new Rect(100, 0, 100, 50), "Next"))
		{
			current_item++;
		}

		if (GUI.Button(new Rect(0, 0, 100, 50), "Previous"))
		{
			current_item--;
		}

		GUI.skin.font = font;
		GUI.color = Color.black;
		// Eight black copies offset by 5 pixels, then a white one on top, draw the name with an
		// outline. The name follows the shown index, so it changes as each step begins.
		GUI.Label(new Rect(Screen.width / 2 - 205, 105, 400, 100), gallery_items[go_to_item].name);
		GUI.Label(new Rect(Screen.width / 2 - 205, 95, 400, 100), gallery_items[go_to_item].name);
		GUI.Label(new Rect(Screen.width / 2 - 195, 95, 400, 100), gallery_items[go_to_item].name);
		GUI.Label(new Rect(Screen.width / 2 - 205, 100, 400, 100), gallery_items[go_to_item].name);
		GUI.Label(new Rect(Screen.width / 2 - 195, 100, 400, 100), gallery_items[go_to_item].name);
		GUI.Label(new Rect(Screen.width / 2 - 200, 95, 400, 100), gallery_items[go_to_item].name);
		GUI.Label(new Rect(Screen.width / 2 - 200, 105, 400, 100), gallery_items[go_to_item].name);
		GUI.Label(new Rect(Screen.width / 2 - 195, 105, 400, 100), gallery_items[go_to_item].name);
		GUI.color = Color.white;
		GUI.Label(new Rect(Screen.width / 2 - 200, 100, 400, 100), gallery_items[go_to_item].name);
	}

	public virtual void Main()
	{
	}
}
