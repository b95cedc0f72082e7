/*
 * Places a camera-switch button by device and calls settings.ChangeCamera when a touch ends on it.
 * The button is removed on the Baby level.
 */
using UnityEngine;
[System.Serializable]
public class CameraButton : MonoBehaviour {
	public GUITexture buttonCamera ;
	
	public Settings settings ;
	
	private bool alwaysTrue ;
	
	public CameraButton ()  {
		this.alwaysTrue = true;
	}
	
	public virtual  void  Start ()  {
		// This is the default placement. iPhone, Android phone and Android tablet each replace it
		// on the next line, so it remains only on other devices.
		buttonCamera.pixelInset = new Rect(Screen.width * 0.86f, Screen.height * 0.8f, Screen.height * 0.1f, Screen.height * 0.05f);
		if (Locks.device == Device.iPhone) buttonCamera.pixelInset = new Rect(Screen.width - Screen.height * 0.19f, Screen.height * 0.67f, Screen.height * 0.15f, Screen.height * 0.075f); else if (Locks.device == Device.AndroidPhone) buttonCamera.pixelInset = new Rect(Screen.width - Screen.height * 0.19f, Screen.height * 0.67f, Screen.height * 0.15f, Screen.height * 0.075f); else if (Locks.device == Device.AndroidTablet) buttonCamera.pixelInset = new Rect(Screen.width * 0.92f, Screen.height * 0.73f, Screen.height * 0.1f, Screen.height * 0.05f);
		buttonCamera.enabled = true;
		// Deactivating the object also stops Update from acting, since Update checks
		// activeInHierarchy.
		if (Locks.level == Level.Baby) buttonCamera.gameObject.SetActive(false);
	}
	
	public virtual  void  Update ()  {
		if (buttonCamera.gameObject.activeInHierarchy) {
			// Touches are ignored while settings reports input as not allowed.
			if (!settings.inputOK) return;
			var touchPosition = default( Vector2 );
			foreach (var touch in Input.touches) {
				touchPosition = touch.position;
				if (touch.phase == TouchPhase.Ended && buttonCamera.HitTest(touchPosition)) settings.ChangeCamera();
			}
		}
	}
	
	public virtual void Main ()  {
	}
	
}
