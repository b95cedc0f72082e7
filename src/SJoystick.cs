using UnityEngine;
/// <summary>
/// The on-screen stick under the name the touch-control examples use.
/// </summary>
[System.Serializable]
public class SJoystick : Joystick {
	public virtual  Vector2 GetAxis ()  {
		return position;
	}
	
}
