using UnityEngine;
/// <summary>
/// An on-screen stick on a GUITexture. A touch that begins on the texture is followed until it
/// ends; position is the finger's offset from the texture's centre over half its size, each axis
/// in -1..1, and goes back to the centre on release.
/// </summary>
[System.Serializable]
public class Joystick : MonoBehaviour {
	public Vector2 position ;
	
	private int fingerId = -1;
	
	public virtual  void  Update ()  {
		var pad = guiTexture.pixelInset;
		foreach (var touch in Input.touches) {
			if (fingerId == -1 && touch.phase == TouchPhase.Began && guiTexture.HitTest(touch.position)) fingerId = touch.fingerId;
			if (touch.fingerId != fingerId) continue;
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				fingerId = -1;
				position = Vector2.zero;
			}
			 else position = new Vector2(Mathf.Clamp((touch.position.x - pad.center.x) / (pad.width / 2), -1, 1), Mathf.Clamp((touch.position.y - pad.center.y) / (pad.height / 2), -1, 1));
		}
	}
	
	/// <summary>
	/// Brings the throttle to idle and lets go of the finger.
	/// </summary>
	public virtual  void  Stop ()  {
		fingerId = -1;
		position = new Vector2(0, -1);
	}
	
}
