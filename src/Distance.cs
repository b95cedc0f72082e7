/*
 * Shows the flat distance from the bound plane to its destination airport's finish point, in units
 * of 100. It updates every physics step. SwitchPlane must run first to bind the plane and look up
 * the finish point by name. Until then FixedUpdate does nothing. The text is white when the
 * "optionenvironment" preference is "Night" and black otherwise.
 */
using UnityEngine;
[System.Serializable]
public class Distance : MonoBehaviour {
	public Settings settings ;
	
	private Transform target ;
	
	private Transform destination ;
	
	private float startingDistance ;
	
	public bool tooClose ;
	
	public virtual  void  Start ()  {
		// Without a GUIText, the component disables itself, so its own SwitchPlane and FixedUpdate
		// are never reached through the frame loop.
		if (!guiText) {
			print("Distance needs a GUIText component!");
			enabled = false;
		}
		 else {
			var env = PlayerPrefs.GetString("optionenvironment");
			if (env == "Night") guiText.material.color = Color.white; else guiText.material.color = Color.black;
			if (Locks.device == Device.iPad) guiText.fontSize = 20; else if (Locks.device == Device.iPhone) guiText.fontSize = 16; else if (Locks.device == Device.AndroidTablet) guiText.fontSize = 20; else if (Locks.device == Device.AndroidPhone) guiText.fontSize = 18;
		}
	}
	
	public virtual  void  SwitchPlane ()  {
		target = settings.target;
		// The finish point must be named "Airport", then the destination airport value, then
		// "FinishPoint".
		destination = GameObject.Find("Airport" + Game.destinationAirport + "FinishPoint").transform;
		if (!target || !destination) return;
		startingDistance = Vector3.Distance(target.position, destination.position) * 0.01f;
		var env = PlayerPrefs.GetString("optionenvironment");
		if (env == "Night") guiText.material.color = Color.white; else guiText.material.color = Color.black;
	}
	
	public virtual  void  FixedUpdate ()  {
		if (!target || !destination) return;
		if (tooClose) guiText.text = "DISTANCE: ---"; else {
			// Height is dropped from both points, so only ground distance counts. The result is
			// truncated, not rounded: 5740 units gives 57.
			var distance = (int)(Vector3.Distance(new Vector3(target.position.x, 0, target.position.z), new Vector3(destination.position.x, 0, destination.position.z)) * 0.01f);
			// Values under 100 get a single leading zero, so 57 shows as "057" and 5 shows as
			// "05".
			if (distance < 100) guiText.text = "DISTANCE: 0" + distance; else guiText.text = "DISTANCE: " + distance;
		}
	}
	
	public virtual void Main ()  {
	}
	
}
