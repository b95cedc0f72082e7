/*
 * Each frame, turns this object around the vertical axis to match the active camera's heading plus
 * 90°.
 */
using UnityEngine;
[System.Serializable]
public class AutoFaceCamera : MonoBehaviour {
	public Settings settings ;
	
	public virtual  void  Start ()  {
	}
	
	public virtual  void  Update ()  {
		// When more than one camera is active, the last active one in the list sets the final
		// rotation.
		foreach (var camera in settings.cameras) if (camera.gameObject.activeSelf) {
			var rot = camera.transform.rotation.eulerAngles.y + 90;
			var nRot = transform.rotation;
			var euler = nRot.eulerAngles;
			euler.y = rot;
			nRot.eulerAngles = euler;
			transform.rotation = nRot;
		}
	}
	
	public virtual void Main ()  {
	}
	
}
