using UnityEngine;
/// <summary>
/// The treasure chest of the mission: the plane takes it once.
/// </summary>
[System.Serializable]
public class TreasureChest : MonoBehaviour {
	/// <summary>
	/// With its collider off, the plane can't take it again while it is drawn in.
	/// </summary>
	public virtual  void  Hit ()  {
		((Collider)GetComponent(typeof(Collider))).enabled = false;
	}
	
}
