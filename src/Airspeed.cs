/*
 * Turns an airspeed dial each frame to match the speed of the plane bound by the last SwitchPlane
 * call.
 */
using UnityEngine;
[System.Serializable]
public class Airspeed : MonoBehaviour {
	/// <summary>
	/// Stays null until SwitchPlane runs, and Update does nothing until then.
	/// </summary>
	private PlaneMovement planeMovement ;
	
	public Settings settings ;
	
	private float speed ;
	
	public virtual  void  SwitchPlane ()  {
		planeMovement = (PlaneMovement)settings.target.gameObject.GetComponent("PlaneMovement") ;
	}
	
	public virtual  void  Update ()  {
		if (planeMovement != null) {
			// The speed is scaled so that one full turn of the dial is maxSpeed + 200. With
			// maxSpeed 300 and speed 250, 250 / 500 = 0.5, times 365 is 182.5°, so the needle's z
			// is set to 180 − 182.5 = −2.5°.
			speed = planeMovement.speed / (planeMovement.maxSpeed + 200);
			speed *= 365;
			var rot = -speed + 180;
			var nRot = transform.localRotation;
			var euler = nRot.eulerAngles;
			euler.z = rot;
			nRot.eulerAngles = euler;
			transform.localRotation = nRot;
		}
	}
	
	public virtual void Main ()  {
	}
	
}
