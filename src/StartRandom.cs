/*
 * Drops the object at a random point in the box between minLoc and maxLoc, optionally with random
 * rotation per axis, and retries until the ground checks pass. A value of -1 turns off aboveGround
 * or minHeight. If move is set, Start picks a speed and direction that FixedUpdate applies each
 * physics step in local space.
 */
using UnityEngine;

public class StartRandom : MonoBehaviour {
	public Transform minLoc;
	public Transform maxLoc;
	public Transform[] checkPoints;
		
	public bool rotateX;
	public bool rotateY;
	public bool rotateZ;
	
	public bool onLand;
	public bool onWater;
	
	public bool move;
	public float minSpeed;
	public float maxSpeed;
	public bool moveAnyDir;
	
	public float aboveGround = -1;
	public float minHeight = -1;
	public float maxHeight = -1;
	
	private Vector3 currentDir;
	private float currentSpeed;
	// Use this for initialization
	void Start () {
		bool retryPosition = false;
		
		// Loops until a full pass leaves retryPosition true, meaning every check accepted the
		// placement.
		while (!retryPosition) {		
			retryPosition = true;
			transform.position = new Vector3 (Random.Range (minLoc.position.x, maxLoc.position.x), 
			                                  Random.Range (minLoc.position.y, maxLoc.position.y), 
			                                  Random.Range (minLoc.position.z, maxLoc.position.z));
			
			float xRot = transform.eulerAngles.x;
			float yRot = transform.eulerAngles.y;
			float zRot = transform.eulerAngles.z;
				
			if (rotateX) {
				xRot = Random.value * 360;
			}
			if (rotateY) {
				yRot = Random.value * 360;
			}
			if (rotateZ) {
				zRot = Random.value * 360;
			}	
			transform.eulerAngles = new Vector3 (xRot, yRot, zRot);	
				
			if (aboveGround != -1) {
				float highestHit = float.MinValue;
				foreach (Transform checkPoint in checkPoints) {
					RaycastHit hit;
					// Rays start 4000 above each check point and reach 8000 down.
					if (Physics.Raycast (new Vector3 (checkPoint.position.x, checkPoint.position.y + 4000, checkPoint.position.z),
		                                     Vector3.down, out hit, 8000)) {
						// On land each hit must match the highest height so far: hits at 2 then 3
						// force a retry.
						if (onLand && highestHit != float.MinValue) {
							if (hit.point.y != highestHit) {
								retryPosition = false;
							}
						}
						highestHit = Mathf.Max (highestHit, hit.point.y);
						if (onWater) {							
							if (!hit.collider || !hit.collider.tag.Equals ("water")) {
								retryPosition = false;
							}
						}
						if (onLand) {
							if (!hit.collider || hit.collider.tag.Equals ("water")) {
								retryPosition = false;
							}
						}
					}
				}
				// The object rests aboveGround over the highest hit, e.g. hits at 2 and 5 with
				// aboveGround 1 give y 6.
				transform.position = new Vector3 (transform.position.x, highestHit + aboveGround, transform.position.z);
			}
			
			if (minHeight != -1) {
				transform.position = new Vector3 (transform.position.x, Random.Range (minHeight, maxHeight), transform.position.z);
			}
		}
		
		if (move) {
			currentSpeed = Random.Range (minSpeed, maxSpeed);
			if (!moveAnyDir) {
				// Without moveAnyDir the object moves along its own forward axis.
				currentDir = new Vector3 (0, 0, 1);
			} else {
				currentDir = Random.onUnitSphere;
			}
		}
	}
	
	void FixedUpdate () {
		if (!move) {
			return;
		}
		
		transform.Translate (currentDir * currentSpeed * Time.fixedDeltaTime);
	}
}
