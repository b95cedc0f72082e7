/*
 * Drives a walking animal from one of four input sources: touch, development keys, an on-screen
 * joystick, or device tilt. The vertical and horizontal axes move and turn it, pick a Run, Walk or
 * idle animation, and keep it snapped to the ground with a raycast. Start must run first to cache
 * the Animator and the down direction that FixedUpdate and Ground rely on.
 */
using UnityEngine;
[System.Serializable]
public class AnimalControl : MonoBehaviour {
	public string idle ;
	
	private float lastTouchVal ;
	
	public Settings settings ;
	
	public float speed ;
	
	public GameObject animal ;
	
	public Renderer myrenderer ;
	
	private bool touchScreenTouching ;
	
	[System.NonSerialized]
	static public float horizLerp = 26f;
	
	private float lastHoriz ;
	
	public string anim ;
	
	public Vector3 down ;
	
	private bool alwaysTrue ;
	
	public Animator animator ;
	
	public bool brakePedalPressed ;
	
	public bool acceleratorPedalPressed ;
	
	public bool rightPressed ;
	
	public bool leftPressed ;
	
	public float lastAccel ;
	
	public bool slow ;
	
	public float steer ;
	
		private bool developmentMode = false;
	
	public AnimalControl ()  {
		this.idle = "Idle_Look";
		this.speed = 30f;
		this.anim = idle;
		this.alwaysTrue = true;
		// Both axis readers multiply by this, so 1 leaves input unchanged.
		this.inputModifier = 1f;
	}
	
	private float inputModifier ;
	
	public virtual  void  Start ()  {
		if (developmentMode) {
			var throttleLine = GameObject.Find("ThrottleLine");
			if (throttleLine != null) throttleLine.SetActive(false);
		}
		animator = (Animator)GetComponent(typeof(Animator)) ;
		// The down direction is captured once, in the animal's starting orientation, and reused by
		// every later Ground call.
		down = transform.TransformDirection(Vector3.down);
		Ground();
	}
	
	/// <summary>
	/// Returns forward speed. Positive moves ahead.
	/// </summary>
	public virtual  float getVerticalAxis ()  {
		var vert = default( float );
		if (settings.touchscreen) {
			var touchPosition = default( Vector2 );
			var hitTouch = false;
			foreach (var touch in Input.touches) {
				touchPosition = touch.position;
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary) {
					// A touch maps to +1 at the bottom edge, 0 at mid-height and −1 at the top.
					// When several fingers are down, the last one in the list wins.
					var newVert = (1 - touchPosition.y / Screen.height) * 2 - 1;
					hitTouch = true;
					vert = newVert;
				}
			}
			// When no finger is down, forward input drops to zero, unlike steering, which keeps
			// its last value.
			if (!hitTouch) vert = 0;
		}
		 else if (developmentMode) vert = Input.GetAxis("Vertical") * 1.2f; else if (!settings.accelerometer) {
			vert = settings.joystick2.position.y / 2;
			vert *= 1.2f;
			if (settings.joystickReversed) vert = -vert;
		}
		 else {
			var tilt = Vector3.zero;
			tilt.x = -Input.acceleration.y;
			tilt.z = Input.acceleration.x;
			// The tilt vector is normalised only when it is longer than 1, so small tilts keep
			// their size.
			if (!(tilt.sqrMagnitude <= 1)) tilt.Normalize();
			vert = -tilt.x;
			// The resting tilt offset is added before scaling, so holding the device at its
			// starting angle gives about zero.
			vert += PlaneMovement.startingAccelerometerVerticalRotation;
			vert *= PlaneMovement.accelerometerVertFactorHigh;
			vert = Mathf.Clamp(vert, -1, 1);
		}
		return vert * inputModifier;
	}
	
	/// <summary>
	/// Returns steering from −1 to 1. Positive turns right, since FixedUpdate rotates around +y.
	/// </summary>
	public virtual  float getHorizontalAxis ()  {
		var horiz = default( float );
		if (settings.touchscreen) {
			var hitTouch = false;
			var touchPosition = default( Vector2 );
			foreach (var touch in Input.touches) {
				touchPosition = touch.position;
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary) {
					// A touch at the left edge gives −1, the centre 0 and the right edge 1.
					var newHoriz = touchPosition.x / Screen.width * 2 - 1;
					touchScreenTouching = true;
					lastTouchVal = newHoriz;
					horiz = newHoriz;
					hitTouch = true;
				}
			}
			if (!hitTouch) {
				touchScreenTouching = false;
				// After release, the last touched steering is kept, so the animal keeps turning
				// until touched again.
				horiz = lastTouchVal;
			}
		}
		 else if (developmentMode) horiz = Input.GetAxis("Horizontal") * 1.5f; else if (!settings.accelerometer) horiz = settings.joystick2.position.x * 1.5f; else {
			var tilt = Vector3.zero;
			tilt.x = -Input.acceleration.y;
			tilt.z = Input.acceleration.x;
			if (!(tilt.sqrMagnitude <= 1)) tilt.Normalize();
			horiz = tilt.z * PlaneMovement.accelerometerHorizFactorHigh;
			horiz = Mathf.Clamp(horiz, -1, 1);
			// With a 0.02 s step, the lerp factor is 0.52, so each step covers about half the
			// remaining gap to the new tilt.
			lastHoriz = Mathf.Lerp(lastHoriz, horiz, Time.fixedDeltaTime * horizLerp);
			horiz = lastHoriz;
		}
		return horiz * inputModifier;
	}
	
	public virtual  void  FixedUpdate ()  {
		var v = getVerticalAxis();
		steer = getHorizontalAxis();
		lastAccel = v;
		// Moves forward by v × speed each second. At full input and speed 30, that is 30 units per
		// second. Steering turns up to 80° per second.
		transform.Translate(0, 0, v * Time.fixedDeltaTime * speed);
		transform.Rotate(0, steer * Time.fixedDeltaTime * 80, 0);
		// Above 0.4 the animal runs, with playback scaled to v × 1.5. The cross-fade only fires
		// when the state changes.
		if (!(v <= 0.4f)) {
			if (!anim.Equals("Run")) {
				anim = "Run";
				print("run");
				if (settings.accelerometer) animator.CrossFade(anim, 0.2f); else animator.CrossFade(anim, 0.4f);
			}
			animator.speed = v * 1.5f;
		}
		 else if (v > 0 || steer != 0) {
			if (!anim.Equals("Walk")) {
				print("walking");
				anim = "Walk";
				animator.CrossFade(anim, 0.4f);
			}
			// At v = 0.2 the walk plays at (0.2 + 0.4) × 2 = 1.2 times normal.
			animator.speed = (v + 0.4f) * 2f;
		}
		 else if (!anim.Equals(idle)) {
			print("idle");
			anim = idle;
			animator.CrossFade(anim, 0.4f);
			animator.speed = 1f;
		}
		// Only forward motion re-snaps to the ground. Standing still or reversing keeps the
		// current height.
		if (!(v <= 0)) Ground();
	}
	
	public virtual  void  Ground ()  {
		var hit = default( RaycastHit );
		// The ray starts 100 units above the animal and reaches 200, so ground up to 100 units
		// above or below is found. If nothing is hit, position and tilt stay as they are.
		if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 100, transform.position.z), down, out hit, 200)) {
			transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
			// The tilt toward the ground normal is eased in at twice the fixed step, not applied
			// at once.
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation, Time.fixedDeltaTime * 2f);
		}
	}
	
	public virtual  void  HideVehicle ()  {
		myrenderer.enabled = false;
	}
	
	public virtual  void  ShowVehicle ()  {
		myrenderer.enabled = true;
	}
	
	public virtual void Main ()  {
	}
	
}
