/*
 * Turns a heading dial each frame so its z angle is 180° minus the bound plane's y rotation.
 */
using UnityEngine;
[System.Serializable]
public class DirectionScript : MonoBehaviour {
	private PlaneMovement planeMovement ;
	
	public Settings settings ;
	
	public virtual  void  SwitchPlane ()  {
		planeMovement = (PlaneMovement)settings.target.gameObject.GetComponent("PlaneMovement") ;
	}
	
	public virtual  void  Update ()  {
		if (planeMovement != null) {
			// For example, a heading of 90° sets the needle to 90°, and a heading of 0° sets it to
			// 180°.
			var rot = -planeMovement.rotationy + 180;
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
