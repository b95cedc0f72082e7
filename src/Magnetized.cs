using UnityEngine;
/// <summary>
/// A twinkle drawn from where it was set up to the plane's star hit location.
/// </summary>
[System.Serializable]
public class Magnetized : MonoBehaviour {
	public PlaneMovement planeMovement ;
	
	/// <summary>
	/// Seconds the twinkle takes to reach the plane.
	/// </summary>
	public float pullTime = 0.5f;
	
	private Vector3 startPosition ;
	
	private float startTime ;
	
	public virtual  void  Start ()  {
		SetupPos();
	}
	
	public virtual  void  SetupPos ()  {
		startPosition = transform.position;
		startTime = Time.time;
	}
	
	public virtual  void  Update ()  {
		if (planeMovement) transform.position = Vector3.Lerp(startPosition, planeMovement.GetStarHitLocation(), (Time.time - startTime) / pullTime);
	}
	
}
