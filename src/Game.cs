using UnityEngine;
/// <summary>
/// The flight's mission state kept between scenes: the airport to fly to, and whether the plane
/// goes back to where it last stood.
/// </summary>
[System.Serializable]
public class Game : MonoBehaviour {
	public static int destinationAirport ;
	
	public static bool lastPlaneLocation ;
	
}
