/*
 * Turns an altimeter needle from the bound plane's height each frame. The slow indicator scale
 * lets a second needle turn ten times slower than the first.
 */
using UnityEngine;
[System.Serializable]
public class AltitudeScript : MonoBehaviour {
	private PlaneMovement planeMovement ;
	
	public Settings settings ;
	
	public bool slowIndicator ;
	
	private float altitude ;
	
	public float factor ;
	
	public AltitudeScript ()  {
		// With factor 2, the normal needle turns 0.2° per unit of height and the slow one turns
		// 0.02°.
		this.factor = 2;
	}
	
	public virtual  void  SwitchPlane ()  {
		planeMovement = (PlaneMovement)settings.target.gameObject.GetComponent("PlaneMovement") ;
	}
	
	public virtual  void  Update ()  {
		if (planeMovement != null) {
			altitude = planeMovement.positiony;
			if (slowIndicator) altitude *= 0.01f * factor; else altitude *= 0.1f * factor;
			// For example, at height 500 on the normal needle: 500 × 0.2 = 100, so z = 180 − 100 =
			// 80°.
			var rot = -altitude + 180;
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
