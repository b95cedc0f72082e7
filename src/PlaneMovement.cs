/*
 * Flies a player-controlled craft each physics step. Pitch, roll and throttle come from touch, a
 * virtual joystick, the keyboard in development mode, or the accelerometer, and become rotations,
 * forward or vertical translation, and a speed that eases toward a throttle-derived target. Start
 * must run before FixedUpdate because it tunes the rates from the craft flags, sensitivity,
 * difficulty and level, and it fetches the AudioSource. Each FixedUpdate then probes downward with
 * raycasts to land, stay grounded, hover in easy mode or crash, and updates exhaust, engine sound
 * and propellers. Trigger callbacks keep the zone flags current, and OutOfFuel leads through
 * sputtering into Gliding.
 */
using System;
using UnityEngine;

[Serializable]
public class PlaneMovement : MonoBehaviour
{
    /// <summary>
    /// Records the level time at which Gliding began.
    /// </summary>
    private float glideStart;

    /// <summary>
    /// Set when the sputtering engine sound cuts out, and cleared when it returns. Exhaust
    /// particles stop emitting while it is true.
    /// </summary>
    public bool engineOff;

    /// <summary>
    /// Scales gasThrottleRate, which getThrottle moves between 0.7 and 1 times this value.
    /// </summary>
    public float fuelRate = 1f;

    public bool bigExplosion;

    public bool infiniteFuel;

    /// <summary>
    /// Spun around world up while a VTOL glides without power.
    /// </summary>
    public Transform rend;

    public AudioSource twinkler;

    public GameObject startingPoint;

    /// <summary>
    /// When grounded at speed 0.003 or less, this flag cancels ground steering.
    /// </summary>
    public bool ufo;

    private float engineSound = 1f;

    /// <summary>
    /// Inside a tunnel zone, the easy-mode terrain probe starts 1 unit above the craft instead of
    /// 100, so it does not hit the tunnel roof.
    /// </summary>
    private bool inTunnel;

    public GameObject hippo;

    public bool smallPoof;

    public bool largePoof;

    public GameObject dragon;

    /// <summary>
    /// When true, Start keeps the inspector tuning instead of overwriting the speeds and rates.
    /// </summary>
    public bool leaveSettings;

    /// <summary>
    /// Visual propellers. The slow one is shown below minimum airspeed and the fast one above it.
    /// </summary>
    public RotateProp propFast;

    public RotateProp propSlow;

    /// <summary>
    /// Accumulates seconds spent airborne.
    /// </summary>
    public float flightTime;

    [NonSerialized]
    public static float decelRate = 600f;

    /// <summary>
    /// Output of getThrottle for other components, ranging from 0.7 to 1 times fuelRate.
    /// </summary>
    public float gasThrottleRate;

    /// <summary>
    /// This class only sets this flag, when an easy-mode snap lifts the craft more than 5 units in
    /// one step.
    /// </summary>
    public bool updateCameraImmediately;

    public Transform balloons;

    [NonSerialized]
    public static float horizLerp = 26f;

    [NonSerialized]
    public static float accelerometerHorizFactorHigh = 3.8f;

    [NonSerialized]
    public static float accelerometerVertFactorHigh = 3.2f;

    [NonSerialized]
    public static float accelerometerHorizFactorLow = 1.9f;

    [NonSerialized]
    public static float accelerometerVertFactorLow = 1.5f;

    [NonSerialized]
    public static float startingAccelerometerVerticalRotation = 0.67f;

    [NonSerialized]
    public static float altitudeModifierBaseline = 1150f;

    [NonSerialized]
    public static float altitudeGainSpeedModifier = 60f;

    [NonSerialized]
    public static float speedModifierMax = 3000f;

    [NonSerialized]
    public static float volumeMax = 1f;

    public Transform rotateAroundPoint;

    public bool gliding;

    public bool notYetThrottled;

    public bool inRunwayZone;

    public bool inAutoLandZone;

    public bool exitedRunway;

    public bool onRunway;

    public FPSScript fps;

    private bool touchScreenTouching;

    /// <summary>
    /// Layer 9 marks runway surfaces for the long landing ray. Layer 10 marks geometry that always
    /// crashes the craft outside easy mode.
    /// </summary>
    private int runwayMask = 1 << 9;

    private int lowestMask = 1 << 10;

    /// <summary>
    /// Keeps accelerometer steering off on the ground until the craft first moves at speed 10 or
    /// more.
    /// </summary>
    private bool startOfPlay = true;

    private float rotationx;

    public float lastHoriz;

    /// <summary>
    /// Signed speed bonus built from pitch. It is added to the airborne target speed and to the
    /// upper speed clamp.
    /// </summary>
    private float speedModifier = 0.0f;

    /// <summary>
    /// Set to 1 at the start of each step's easy-mode check and to 0 when easy mode finds ground
    /// below. It multiplies the pitch-to-speed effect.
    /// </summary>
    private float easyModeHoverHack = 1f;

    private float directionLinedUpStartTime;

    /// <summary>
    /// Euler angles and position captured at the start of each FixedUpdate, before that step
    /// rotates or moves the craft.
    /// </summary>
    public float rotationy;

    public float rotationz;

    private float positionx;

    public float positiony;

    private float positionz;

    public Settings settings;

    public float windMultiplier = 1f;

    /// <summary>
    /// Pitch angles at which pitch input fades to nothing: 39 degrees nose up and 53 nose down,
    /// both set in Start.
    /// </summary>
    public float highRotLerpMax;

    public float lowRotLerpMax;

    public bool rotateNormalOnGround;

    /// <summary>
    /// Degrees per second of pitch at full vertical input, before the sensitivity, level and craft
    /// scaling in Start.
    /// </summary>
    public float upDownResponsiveness = 30f;

    public float rotationRate = 60f;

    public float maxSpeed = 6000f;

    public float maxRotation = 70f;

    public float rotateBackRotation = 80f;

    private float maxBank = 30f;

    public float dampening = 0.5f;

    /// <summary>
    /// Speed at which a grounded craft gains full pitch authority and starts moving forward in
    /// plane mode.
    /// </summary>
    public float takeoffspeed = 1800f;

    public float easyMinimumAirspeed = 1500f;

    /// <summary>
    /// Floor for airborne powered speed. Start picks the easy or hard value by difficulty.
    /// </summary>
    public float minimumAirspeed = 1500f;

    public float hardMinimumAirspeed = 1500f;

    /// <summary>
    /// Snapshot of minimumAirspeed after difficulty is chosen. It is the low end of the grounded
    /// pitch-authority blend.
    /// </summary>
    private float minimumAirspeedFactor;

    /// <summary>
    /// Below this speed the pitch-derived updownsoft stops refreshing, and Land eases pitch toward
    /// groundedRotation.
    /// </summary>
    public float slowspeed = 400f;

    public float startingSpeed;

    public float throttleRate = 350f;

    public float decelerationFactor = 2f;

    public bool developmentMode;

    /// <summary>
    /// Resting pitch angle on the ground. A value of 0 turns the easing in Land off.
    /// </summary>
    public float groundedRotation = 0f;

    private bool landing;

    public bool grounded = true;

    /// <summary>
    /// Set when easy mode clamps a slow craft onto terrain. It tightens the bank limit to 20
    /// degrees as if the craft were grounded.
    /// </summary>
    public bool easyFakeGrounded;

    private float groundFriction = 20f;

    public GameObject gear;

    /// <summary>
    /// Divides rightleftsoftabs to cut realistic-mode bank input at steep roll.
    /// </summary>
    public float realisticSoftModifier = 5.3f;

    /// <summary>
    /// Multiplied by 20 on each Gliding call.
    /// </summary>
    public float dropRate = 10f;

    /// <summary>
    /// Vertical translation applied each step while a VTOL glides. It falls by 2 per second until
    /// it passes -30.
    /// </summary>
    public float vtolDropRate;

    /// <summary>
    /// Yaw spin applied each step to rend while a VTOL glides. It grows by 3 per second and stops
    /// growing at 12.
    /// </summary>
    public float vtolOutOfGasRotation;

    private bool sputter;

    public float bankRate = 70f;

    /// <summary>
    /// Height above a hit point at which the craft rests (hit plus this, minus 0.1). The ground
    /// probe length is this plus 0.05.
    /// </summary>
    public float groundHitDist = 0.23f;

    public float groundHitDistCheck = 2f;

    /// <summary>
    /// Keyboard throttle in development mode, held between -1 and 1.
    /// </summary>
    public float developmentModeThrottle = -1f;

    public bool brakeAutomatically = true;

    public bool vtol;

    /// <summary>
    /// VTOL speeds. Below vtolHoverMax the craft climbs from pitch at full strength; at
    /// vtolTransMax the VTOL handling stops and plane handling takes over.
    /// </summary>
    public float vtolHoverMax = 2000f;

    public float vtolTransMax = 8000f;

    public float vtolResponsiveness = 3f;

    /// <summary>
    /// Gives a VTOL its full forward translation above vtolHoverMax instead of the faded-in amount.
    /// </summary>
    public bool blimp;

    /// <summary>
    /// Forward travel per second is speed divided by 20, so speed 6000 covers 300 units per second.
    /// </summary>
    public float speed;

    /// <summary>
    /// Throttle target without the pitch bonus. It holds its value while gliding and drives exhaust
    /// force and engine pitch.
    /// </summary>
    public float desiredSpeed;

    /// <summary>
    /// Roll mapped to the range -1 to 1. It yaws the craft toward its bank and weakens bank input
    /// as the roll grows.
    /// </summary>
    private float rightleftsoft;

    private float rightleftsoftabs;

    /// <summary>
    /// Pitch mapped the same way. Its magnitude sets how strongly pitch returns to level.
    /// </summary>
    private float updownsoft;

    private float updownsoftabs;

    public bool realistic;

    public bool crashed;

    public Joystick joystick1;

    public Joystick joystick2;

    public ParticleAnimator leftExhaust;

    public ParticleAnimator rightExhaust;

    public float maxExhaustForce = 5f;

    /// <summary>
    /// Altitude ceiling. Start copies it from settings.babyMaxY, and nose-up authority fades over
    /// the 300 units below it.
    /// </summary>
    public int maxY = 30000;

    private bool alwaysTrue = true;

    private GameObject autoLandZone;

    /// <summary>
    /// Name of the parent of the airport trigger the craft is inside, or null once it leaves.
    /// </summary>
    public string landedAtAirport;

    private AudioSource audioSource;

    public bool playLandingSound = true;

    /// <summary>
    /// Fade-in level. SoundOn starts it at -0.3, so at 0.6 per second the engine stays silent for
    /// half a second.
    /// </summary>
    private float volume;

    private bool volumeDone;

    public bool smallProp;

    public bool largeProp;

    public bool smallJet;

    public bool largeJet;

    public bool heli;

    public bool fast;

    /// <summary>
    /// Speeds for the Baby level. GoFast selects babyFastSpeed, and babySlowSpeed is used
    /// otherwise.
    /// </summary>
    public float babyFastSpeed;

    public float babySlowSpeed;

    public float babyFlyHeight = 340f;

    /// <summary>
    /// Stick scaling chosen from the sensitivity band in Start. It is applied to both axes and to
    /// upDownResponsiveness.
    /// </summary>
    private float inputModifier = 1f;

    /// <summary>
    /// Horizontal touch value kept after the finger lifts, so the last steering input stays
    /// applied.
    /// </summary>
    private float lastTouchVal;

    /// <summary>
    /// Read only on the Baby level, where it chooses between the two baby speeds.
    /// </summary>
    public virtual void GoFast(bool goFast)
    {
        fast = goFast;
    }

    public virtual void Start()
    {
        inRunwayZone = false;
        inAutoLandZone = false;
        exitedRunway = false;
        // These defaults overwrite inspector values. A throttleRate of -1 means use 1200.
        if (!leaveSettings)
        {
            takeoffspeed = 2750f;
            easyMinimumAirspeed = 2750f;
            minimumAirspeed = 2750f;
            hardMinimumAirspeed = 2750f;
            slowspeed = 1200f;
            if (throttleRate == -1f)
            {
                throttleRate = 1200f;
            }
            rotationRate = 90f;
            upDownResponsiveness = 43f;
            if (largeJet)
            {
                upDownResponsiveness *= 0.62f;
            }
            // A minimum airspeed of 30 makes nearly any motion count as flying. With maxSpeed
            // 6000, vtolTransMax becomes 3000.
            if (vtol)
            {
                vtolResponsiveness = 2.5f;
                minimumAirspeed = 30f;
                easyMinimumAirspeed = minimumAirspeed;
                hardMinimumAirspeed = minimumAirspeed;
                slowspeed = 10f;
                vtolTransMax = maxSpeed * 0.5f;
                vtolHoverMax = minimumAirspeed;
                takeoffspeed = minimumAirspeed;
            }
            if (realistic)
            {
                decelerationFactor = 0.7f;
                bankRate = 75f;
                rotationRate = 60f;
                maxRotation = 72f;
                rotateBackRotation = 90f;
                upDownResponsiveness = 78f;
            }
            if (dragon)
            {
                upDownResponsiveness = 120f;
                rotationRate = 108f;
                bankRate *= 1.1f;
            }
        }
        highRotLerpMax = 39f;
        lowRotLerpMax = 53f;
        // Sensitivity bands scale turn rate (turnModifier) and stick input (inputModifier).
        // Realistic mode softens both further.
        float turnModifier = 0f;
        if (settings.sensitivity < 0.25f)
        {
            turnModifier = 0.4f;
            inputModifier = 0.7f;
        }
        else if (settings.sensitivity < 0.5f)
        {
            turnModifier = 0.6f;
            inputModifier = 0.8f;
        }
        else if (settings.sensitivity > 0.75f)
        {
            turnModifier = 1.3f;
            inputModifier = 1.1f;
        }
        else if (settings.sensitivity > 0.5f)
        {
            turnModifier = 1f;
            inputModifier = 1f;
        }
        else
        {
            turnModifier = 0.8f;
            inputModifier = 0.9f;
        }
        if (realistic)
        {
            turnModifier *= 0.75f;
            inputModifier *= 0.88f;
        }
        rotationRate *= turnModifier;
        upDownResponsiveness *= inputModifier;
        speed = startingSpeed;
        desiredSpeed = startingSpeed;
        if (developmentMode)
        {
            // Maps the starting speed onto the -1 to 1 throttle scale. Speed 0 gives -1, and 3000
            // of a 6000 maximum gives 0.
            developmentModeThrottle = desiredSpeed / maxSpeed * 2f - 1f;
        }
        // setGrounded acts only on a change, so a craft that starts grounded keeps onRunway and
        // carrierLanding untouched.
        setGrounded(true);
        if (settings.hardDifficulty)
        {
            minimumAirspeed = hardMinimumAirspeed;
        }
        else if (settings.easyDifficulty)
        {
            minimumAirspeed = easyMinimumAirspeed;
        }
        // Taken after the difficulty choice so the grounded pitch blend uses the chosen floor.
        minimumAirspeedFactor = minimumAirspeed;
        crashed = false;
        audioSource = (AudioSource)GetComponent(typeof(AudioSource));
        // Read before SoundOn zeroes the volume, so the fade-in climbs back to the inspector
        // level.
        volumeMax = audioSource.volume;
        if (heli)
        {
            volumeMax = 0.31f;
            audioSource.volume = volumeMax;
        }
        maxY = settings.babyMaxY;
        // babySlowSpeed is computed before maxSpeed grows. With maxSpeed 6000 it is 4500, while
        // maxSpeed and babyFastSpeed become 78000.
        if (Locks.level == Level.Baby)
        {
            babySlowSpeed = maxSpeed * 0.75f;
            maxSpeed *= 13f;
            babyFastSpeed = maxSpeed;
            throttleRate *= 10f;
            upDownResponsiveness *= 3f;
            rotationRate *= 1.1f;
            bankRate *= 1.3f;
        }
        // While this is true, getThrottle treats a centred stick as idle until the player first
        // pushes it.
        notYetThrottled = true;
        SoundOn();
    }

    /// <summary>
    /// Toggling enabled restarts playback. Volume then fades in from -0.3, so with volumeMax 1 it
    /// reaches full level after about 2.2 s.
    /// </summary>
    public virtual void SoundOn()
    {
        if (settings.soundOn)
        {
            audioSource.playOnAwake = true;
            audioSource.Play();
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.enabled = false;
            audioSource.enabled = true;
            volumeDone = false;
            volume = -0.3f;
            audioSource.volume = 0f;
        }
        else
        {
            audioSource.volume = 0f;
            volumeDone = true;
        }
    }

    public virtual float getVerticalAxis()
    {
        // Returns pitch input, where positive pitches the nose down. Its range can exceed -1 to 1
        // after the mode factor and inputModifier.
        float vert = 0f;
        if (settings.touchscreen)
        {
            bool hitTouch = false;
            int i = 0;
            // Only the last active touch counts. The top of the screen gives -1 and the bottom +1;
            // a touch three quarters up gives (1 - 0.75) × 2 - 1 = -0.5.
            for (int length = Input.touches.Length; i < length; i++)
            {
                Touch touch = Input.touches[i];
                Vector2 position = Input.touches[i].position;
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                {
                    float newVert = (1f - position.y / Screen.height) * 2f - 1f;
                    hitTouch = true;
                    vert = newVert;
                }
            }
            if (!hitTouch)
            {
                vert = 0f;
            }
        }
        else if (developmentMode)
        {
            vert = Input.GetAxis("Vertical") * 1.2f;
        }
        else if (!settings.accelerometer)
        {
            // Full joystick deflection of 1 gives 1 / 2 × 1.2 = 0.6, before inputModifier.
            vert = joystick2.position.y / 2f;
            vert *= 1.2f;
            if (settings.joystickReversed)
            {
                vert = -vert;
            }
            if (!joystick2.gameObject.activeSelf)
            {
                vert = 0f;
            }
        }
        else
        {
            // Device tilt is rebuilt as a vector and shortened to length 1 under extra
            // acceleration. For example, acceleration.y of -0.5 gives vert = (-0.5 + 0.67) × 3.2 =
            // 0.544.
            Vector3 tilt = Vector3.zero;
            tilt.x = -Input.acceleration.y;
            tilt.z = Input.acceleration.x;
            if (tilt.sqrMagnitude > 1f)
            {
                tilt.Normalize();
            }
            vert = -tilt.x;
            vert += startingAccelerometerVerticalRotation;
            vert *= accelerometerVertFactorHigh;
            vert = Mathf.Clamp(vert, -1f, 1f);
        }
        return vert * inputModifier;
    }

    /// <summary>
    /// Returns roll input, where positive banks and steers right. Unlike the vertical axis, a
    /// lifted finger keeps the last value.
    /// </summary>
    public virtual float getHorizontalAxis()
    {
        float horiz = 0f;
        if (settings.touchscreen)
        {
            bool hitTouch = false;
            Vector2 touchPosition = default(Vector2);
            int i = 0;
            for (int length = Input.touches.Length; i < length; i++)
            {
                touchPosition = Input.touches[i].position;
                Touch touch = Input.touches[i];
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                {
                    // The left edge gives -1, the right edge +1, and the centre 0.
                    float newHoriz = touchPosition.x / Screen.width * 2f - 1f;
                    // getThrottle reads this flag, so in each step this method must run before
                    // getThrottle.
                    touchScreenTouching = true;
                    lastTouchVal = newHoriz;
                    horiz = newHoriz;
                    hitTouch = true;
                }
            }
            if (!hitTouch)
            {
                touchScreenTouching = false;
                horiz = lastTouchVal;
            }
        }
        else if (developmentMode)
        {
            horiz = Input.GetAxis("Horizontal") * 1.5f;
        }
        else if (!settings.accelerometer)
        {
            horiz = joystick2.position.x * 1.5f;
            if (!joystick2.gameObject.activeSelf)
            {
                horiz = 0f;
            }
        }
        else
        {
            Vector3 tilt = Vector3.zero;
            tilt.x = -Input.acceleration.y;
            tilt.z = Input.acceleration.x;
            if (tilt.sqrMagnitude > 1f)
            {
                tilt.Normalize();
            }
            horiz = tilt.z * accelerometerHorizFactorHigh;
            horiz = Mathf.Clamp(horiz, -1f, 1f);
            // Smoothed through lastHoriz so hand tremor does not jerk the bank.
            lastHoriz = Mathf.Lerp(lastHoriz, horiz, Time.fixedDeltaTime * horizLerp);
            horiz = lastHoriz;
        }
        // Stores the value before inputModifier. Other code reads this as the current steering
        // input.
        lastHoriz = horiz;
        return horiz * inputModifier;
    }

    /// <summary>
    /// Returns throttle from -1 (idle) to 1 (full) and updates gasThrottleRate. FixedUpdate maps -1
    /// to speed 0 and 1 to maxSpeed.
    /// </summary>
    public virtual float getThrottle()
    {
        float throttle = 0f;
        if (settings.touchscreen)
        {
            // On touchscreens any held finger means full throttle and no touch means idle.
            throttle = ((!touchScreenTouching) ? (-1f) : 1f);
        }
        else if (developmentMode)
        {
            // Space and P both raise the development throttle by 1 per second, and L lowers it by
            // the same rate.
            if (Input.GetKey(KeyCode.Space))
            {
                developmentModeThrottle += Time.fixedDeltaTime;
            }
            if (Input.GetKey(KeyCode.P))
            {
                developmentModeThrottle += Time.fixedDeltaTime;
            }
            if (Input.GetKey(KeyCode.L))
            {
                developmentModeThrottle -= Time.fixedDeltaTime;
            }
            developmentModeThrottle = Mathf.Clamp(developmentModeThrottle, -1f, 1f);
            throttle = developmentModeThrottle;
        }
        else if (!joystick1.gameObject.activeSelf)
        {
            throttle = -1f;
        }
        else
        {
            throttle = joystick1.position.y;
        }
        if (notYetThrottled && throttle == 0f)
        {
            throttle = -1f;
        }
        // The first input above -0.9 after the game starts reports settings.firstThrottle once. A
        // value of -0.99 or lower snaps to exactly -1.
        if (notYetThrottled && settings.gameStarted && !(throttle <= -0.9f))
        {
            notYetThrottled = false;
            settings.firstThrottle();
        }
        else if (throttle < -0.99f)
        {
            throttle = -1f;
        }
        // Throttle -1 gives 0.7 × fuelRate, 0 gives 0.85 × fuelRate, and 1 gives fuelRate.
        gasThrottleRate = Mathf.Lerp(0.7f * fuelRate, 1f * fuelRate, (throttle + 1f) * 0.5f);
        return throttle;
    }

    /// <summary>
    /// Raises volume by 0.6 per second. Values below zero stay silent, and reaching volumeMax marks
    /// the fade done.
    /// </summary>
    public virtual void fadeIn()
    {
        volume += 0.6f * Time.fixedDeltaTime;
        if (volume <= 0f)
        {
            audioSource.volume = 0f;
        }
        else
        {
            if (volume >= volumeMax)
            {
                volume = volumeMax;
                volumeDone = true;
            }
            audioSource.volume = volume;
        }
    }

    /// <summary>
    /// Zeroes the current and target speed, and resets whichever throttle source is active to idle.
    /// </summary>
    public virtual void Stop()
    {
        speed = 0f;
        desiredSpeed = 0f;
        if (developmentMode)
        {
            developmentModeThrottle = -1f;
        }
        else
        {
            joystick1.Stop();
        }
    }

    public virtual void FixedUpdate()
    {
        if (!volumeDone)
        {
            fadeIn();
        }
        // After a crash this only stops forward speed and skips all flight logic.
        if (crashed)
        {
            if (speed > 0f)
            {
                speed = 0f;
            }
            return;
        }
        if (Locks.level == Level.Baby)
        {
            // The slow baby speed is applied only once the craft moves at speed 1 or more, so a
            // parked craft stays parked.
            if (fast)
            {
                desiredSpeed = babyFastSpeed;
            }
            else if (speed >= 1f)
            {
                desiredSpeed = babySlowSpeed;
            }
        }
        // -1 means the ground has not been measured yet this step. The VTOL pitch block may fill
        // it, and the VTOL climb reuses it.
        float groundFactor = -1f;
        rotationx = transform.eulerAngles.x;
        rotationy = transform.eulerAngles.y;
        rotationz = transform.eulerAngles.z;
        positionx = transform.position.x;
        positiony = transform.position.y;
        positionz = transform.position.z;
        float startY = positiony;
        // Unity's local x angle is normalized to the range -180 to 180. Positive means nose down,
        // so 350 becomes -10, which is 10 degrees nose up.
        float pitch = transform.localEulerAngles.x;
        while (pitch >= 180f)
        {
            pitch -= 360f;
        }
        while (pitch < -180f)
        {
            pitch += 360f;
        }
        // Pitch control exists only at flying speed or while gliding.
        if (speed >= minimumAirspeed || gliding)
        {
            float pitchInput = getVerticalAxis() * Time.fixedDeltaTime * upDownResponsiveness;
            if (!grounded || speed >= takeoffspeed)
            {
                float pitchChange = 0f;
                // Full authority when airborne and either fast enough or pitching down. Otherwise
                // the ground blocks nose-down input, and authority grows from a third toward full
                // between minimumAirspeedFactor and takeoffspeed; for example, a floor of 1500,
                // takeoff at 1800 and speed 1650 give two thirds.
                if ((speed >= takeoffspeed || !(pitchInput < 0f)) && !grounded)
                {
                    pitchChange = pitchInput;
                }
                else
                {
                    if (grounded && pitchInput > 0f)
                    {
                        pitchInput = 0f;
                    }
                    pitchChange = Mathf.Lerp(pitchInput / 3f, pitchInput, (speed - minimumAirspeedFactor) / (takeoffspeed - minimumAirspeedFactor));
                }
                if (!grounded || !(pitchInput > 0f))
                {
                    // Within 300 units below maxY, nose-up authority fades linearly to zero. For
                    // example, at maxY - 150, ceilingDepth = 150, which becomes 150 after
                    // inversion, so the pitch is scaled by 0.5.
                    float ceilingDepth = positiony - (maxY - 300);
                    if (gliding && !grounded)
                    {
                        // A gliding craft gets a fixed depth of 210, which inverts to 90. That
                        // caps its nose-up authority at 30% whatever its altitude.
                        ceilingDepth = 210f;
                    }
                    if (ceilingDepth > 0f && pitchInput < 0f)
                    {
                        ceilingDepth = Mathf.Clamp(ceilingDepth, 0f, 300f);
                        ceilingDepth = 300f - ceilingDepth;
                        pitchChange = Mathf.Lerp(0f, pitchInput, ceilingDepth / 300f);
                    }
                    if (gliding && !grounded)
                    {
                        // Gliding adds a nose-down drift of 2.3 degrees per step at standstill,
                        // fading to none at maxSpeed / 1.85. With maxSpeed 6000 and speed 1622 the
                        // drift is about 1.15.
                        pitchChange = Mathf.Lerp(pitchChange + 2.3f, pitchChange, speed / maxSpeed * 1.85f);
                    }
                    // Scales every pitch change toward zero as pitch nears its limit, in both
                    // directions. At 19.5 degrees nose up, half the change is applied.
                    pitchChange = ((!(pitch < 0f)) ? Mathf.Lerp(pitchChange, 0f, pitch / lowRotLerpMax) : Mathf.Lerp(pitchChange, 0f, -pitch / highRotLerpMax));
                    if (vtol)
                    {
                        RaycastHit hitInfo = default(RaycastHit);
                        groundFactor = 1f;
                        // The ray starts 3 units up and only distances under 60 count. At distance
                        // 30, nose-down change is scaled by 0.625 and nose-up by 0.75, which
                        // softens hovering near ground.
                        if (Physics.Raycast(transform.position + new Vector3(0f, 3f, 0f), new Vector3(0f, -1f, 0f), out hitInfo, 100f) && hitInfo.collider && !(hitInfo.distance <= 0f) && !(hitInfo.distance >= 60f))
                        {
                            groundFactor = hitInfo.distance / 60f;
                            pitchChange = ((!(pitchChange < 0f)) ? (pitchChange * Mathf.Lerp(0.25f, 1f, groundFactor)) : (pitchChange * Mathf.Lerp(0.5f, 1f, groundFactor)));
                        }
                    }
                    RotatePlane(pitchChange, 0f, 0f);
                }
            }
            // Hard pitch stops. Angles between 250 and 300 snap to 300 (60 degrees nose up), and
            // angles between 80 and 110 snap to 80 nose down.
            if (transform.eulerAngles.x < 300f && transform.eulerAngles.x > 250f)
            {
                Vector3 angles = transform.eulerAngles;
                angles.x = 300f;
                transform.eulerAngles = angles;
            }
            if (transform.eulerAngles.x > 80f && transform.eulerAngles.x < 110f)
            {
                Vector3 angles = transform.eulerAngles;
                angles.x = 80f;
                transform.eulerAngles = angles;
            }
        }
        float bankLimit = maxRotation;
        float rotateBack = rotateBackRotation;
        // On the ground, or when easy mode holds the craft on terrain, bank is capped at 20
        // degrees.
        if (easyFakeGrounded || grounded)
        {
            bankLimit = 20f;
        }
        // Air yaw comes from the roll recorded in the previous step, so a banked craft turns
        // toward its bank.
        float yaw = Time.fixedDeltaTime * rotationRate * rightleftsoft;
        float horizontalAxis = getHorizontalAxis();
        if (grounded)
        {
            if (ufo && !(speed > 0.003f))
            {
                lastHoriz = 0f;
            }
            else if (!(speed <= 0f) || !settings.accelerometer || !startOfPlay)
            {
                // With the accelerometer at start of play, steering stays zeroed until speed
                // reaches 10, so a tilted device does not spin a parked craft.
                if (settings.accelerometer && startOfPlay && speed < 10f)
                {
                    lastHoriz = 0f;
                }
                else
                {
                    startOfPlay = false;
                    // Ground steering uses a fifth of the turn rate. Below speed 500 it is
                    // boosted, up to double at a standstill; speed 250 gives 1.5 times.
                    yaw = Time.fixedDeltaTime * rotationRate * horizontalAxis * 0.2f;
                    if (rotateNormalOnGround)
                    {
                        yaw *= 0.2f;
                    }
                    else if (speed < 500f)
                    {
                        yaw *= Mathf.Lerp(2f, 1f, speed / 500f);
                    }
                }
            }
            else
            {
                lastHoriz = 0f;
            }
        }
        else if (vtol && gliding)
        {
            // The spin grows toward 12, and its fraction of 12 becomes the bank input used below.
            if (vtolOutOfGasRotation < 12f)
            {
                vtolOutOfGasRotation += Time.fixedDeltaTime * 3f;
            }
            rend.Rotate(0f, vtolOutOfGasRotation, 0f, Space.World);
            lastHoriz = vtolOutOfGasRotation / 12f;
            horizontalAxis = lastHoriz;
        }
        // Yaw turns around world up, so the heading changes the same way whatever the bank.
        RotatePlaneAroundWorld(0f, yaw, 0f);
        bool bankAccepted = false;
        float bankFraction;
        // Bank input is accepted only when it moves the roll back inside bankLimit degrees or the
        // plane is already inside. On the ground it is never accepted.
        if (rotationz > bankLimit && rotationz < 180f)
        {
            if (horizontalAxis > 0f)
            {
                bankAccepted = true;
            }
        }
        else if (rotationz < 360f - bankLimit && rotationz > 180f)
        {
            if (horizontalAxis < 0f)
            {
                bankAccepted = true;
            }
        }
        else
        {
            bankAccepted = true;
        }
        // bankFraction is the roll as a fraction of the bank limit. For example, roll 14 with a
        // limit of 70 gives 0.2.
        bankFraction = ((!(rotationz > 180f)) ? (rotationz / bankLimit) : ((360f - rotationz) / bankLimit));
        if (grounded)
        {
            bankAccepted = false;
        }
        // Realistic mode levels the roll first, using the previous step's softness, then banks by
        // input, then clamps the roll to bankLimit.
        if (realistic)
        {
            if (rotationz < rotateBack)
            {
                RotatePlane(0f, 0f, rightleftsoftabs * Time.fixedDeltaTime * -100f * dampening);
            }
            if (rotationz > 360f - rotateBack)
            {
                RotatePlane(0f, 0f, rightleftsoftabs * Time.fixedDeltaTime * 100f * dampening);
            }
            if (!grounded)
            {
                // Past 70% of the bank limit, input weakens with roll. For example,
                // rightleftsoftabs 1 with modifier 5.3 leaves 1 - 1/5.3 ≈ 0.81.
                float bankAuthority = 1f - rightleftsoftabs / realisticSoftModifier;
                if (bankFraction < 0.7f)
                {
                    bankAuthority = 1f;
                }
                RotatePlane(0f, 0f, Time.fixedDeltaTime * bankRate * horizontalAxis * -1f * bankAuthority);
                if (transform.eulerAngles.z < 180f && transform.eulerAngles.z > bankLimit)
                {
                    Vector3 angles = transform.eulerAngles;
                    angles.z = bankLimit;
                    transform.eulerAngles = angles;
                }
                else if (transform.eulerAngles.z > 180f && transform.eulerAngles.z < 360f - bankLimit)
                {
                    Vector3 angles = transform.eulerAngles;
                    angles.z = 360f - bankLimit;
                    transform.eulerAngles = angles;
                }
            }
        }
        if (!realistic && bankAccepted)
        {
            // Arcade bank input is scaled by 1 minus roll softness, so it vanishes near 45 degrees
            // of roll. At 20 degrees it still has 56%.
            RotatePlane(0f, 0f, Time.fixedDeltaTime * bankRate * (1f - rightleftsoftabs) * horizontalAxis * -1f);
        }
        // Roll becomes softness at 0.022 per degree, and 7.92 is 360 × 0.022, which mirrors the
        // left side. Roll 20 gives -0.44 and roll 340 gives 0.44; each saturates near 45 degrees.
        if (rotationz > 0f && rotationz < 90f)
        {
            rightleftsoft = rotationz * 2.2f / 100f * -1f;
        }
        if (rotationz > 270f)
        {
            rightleftsoft = 7.92f - rotationz * 2.2f / 100f;
        }
        // Below slowspeed the pitch softness keeps its last value instead of following the current
        // pitch.
        if (speed > slowspeed)
        {
            if (rotationx > 0f && rotationx < 90f)
            {
                updownsoft = rotationx * 2.2f / 100f * -1f;
            }
            if (rotationx > 270f)
            {
                updownsoft = 7.92f - rotationx * 2.2f / 100f;
            }
        }
        if (rightleftsoft > 1f)
        {
            rightleftsoft = 1f;
        }
        if (rightleftsoft < -1f)
        {
            rightleftsoft = -1f;
        }
        if (updownsoft > 1f)
        {
            updownsoft = 1f;
        }
        if (updownsoft < -1f)
        {
            updownsoft = -1f;
        }
        // Values within 0.01 of zero are snapped to zero, so a near-level craft stops receiving
        // tiny corrections.
        if (rightleftsoft > -0.01f && rightleftsoft < 0.01f)
        {
            rightleftsoft = 0f;
        }
        if (updownsoft > -0.01f && updownsoft < 0.01f)
        {
            updownsoft = 0f;
        }
        rightleftsoftabs = Mathf.Abs(rightleftsoft);
        updownsoftabs = Mathf.Abs(updownsoft);
        if (!realistic)
        {
            // Arcade self-levelling runs after the softness is recomputed. At full softness with
            // dampening 0.5 it rolls back 50 degrees per second.
            if (rotationz < rotateBack)
            {
                RotatePlane(0f, 0f, rightleftsoftabs * Time.fixedDeltaTime * -100f * dampening);
            }
            if (rotationz > 360f - rotateBack)
            {
                RotatePlane(0f, 0f, rightleftsoftabs * Time.fixedDeltaTime * 100f * dampening);
            }
        }
        float noseDownDampening = dampening;
        // On the Baby level near the ceiling, recovery from nose-up gets stronger. At maxY - 50
        // the factor is 1, and at maxY + 250 it is 10.
        if (Locks.level == Level.Baby && positiony > maxY - 50f)
        {
            float aboveLimit = positiony + 50f - maxY;
            aboveLimit = Mathf.Clamp(aboveLimit, aboveLimit, aboveLimit + 300f);
            noseDownDampening = Mathf.Lerp(dampening, dampening * 10f, aboveLimit / 300f);
        }
        // Pitch returns to level. A nose-down attitude recovers at 50 × dampening per second, and
        // nose-up at 30 times the possibly boosted dampening.
        if (rotationx < rotateBack)
        {
            RotatePlane(updownsoftabs * Time.fixedDeltaTime * -50f * dampening, 0f, 0f);
        }
        if (rotationx > 360f - rotateBack)
        {
            RotatePlane(updownsoftabs * Time.fixedDeltaTime * 30f * noseDownDampening, 0f, 0f);
        }
        // Below transition speed a VTOL moves vertically from its pitch. A nose-up angle of 10
        // degrees climbs 10 × vtolResponsiveness units per second before the other scaling.
        if (vtol && !(speed >= vtolTransMax))
        {
            if (speed >= minimumAirspeed)
            {
                float climb = -transform.localEulerAngles.x;
                while (climb > 180f)
                {
                    climb -= 360f;
                }
                while (climb < -180f)
                {
                    climb += 360f;
                }
                climb *= Time.fixedDeltaTime;
                climb *= vtolResponsiveness;
                if (groundFactor == -1f)
                {
                    groundFactor = 1f;
                    RaycastHit hitInfo = default(RaycastHit);
                    if (Physics.Raycast(transform.position + new Vector3(0f, 3f, 0f), new Vector3(0f, -1f, 0f), out hitInfo, 100f) && hitInfo.collider && !(hitInfo.distance <= 0f) && !(hitInfo.distance >= 60f))
                    {
                        groundFactor = hitInfo.distance / 60f;
                    }
                }
                // Near ground a descent slows to as little as 5% at contact, and a climb keeps at
                // least 80%.
                climb = ((!(climb > 0f)) ? (climb * Mathf.Lerp(0.05f, 1f, groundFactor)) : (climb * Mathf.Lerp(0.8f, 1f, groundFactor)));
                float speedFactor = speed * 0.001f;
                // Multiplies by speed / 1000, with a floor of 1. Speed 2500 gives 2.5, and speed
                // 400 gives 1.
                climb *= Mathf.Clamp(speedFactor, 1f, speedFactor);
                if (speed > vtolHoverMax)
                {
                    // Above the hover speed, climb fades linearly to nothing at vtolTransMax,
                    // where forward flight takes over.
                    climb = Mathf.Lerp(climb, 0f, (speed - vtolHoverMax) / (vtolTransMax - vtolHoverMax));
                }
                if (gliding)
                {
                    if (vtolDropRate > -30f)
                    {
                        vtolDropRate -= Time.fixedDeltaTime * 2f;
                    }
                    // An unpowered VTOL ignores its pitch and falls at vtolDropRate, which grows
                    // each step.
                    transform.Translate(0f, vtolDropRate, 0f, Space.World);
                }
                else
                {
                    transform.Translate(0f, climb, 0f, Space.World);
                }
                if (speed > vtolHoverMax)
                {
                    // Forward travel fades in over the same range. Halfway between hover and
                    // transition speed it is half the plane rate.
                    float forward = Mathf.Lerp(0f, speed / 20f * Time.fixedDeltaTime, (speed - vtolHoverMax) / (vtolTransMax - vtolHoverMax));
                    if (blimp)
                    {
                        forward = speed / 20f * Time.fixedDeltaTime;
                    }
                    transform.Translate(0f, 0f, forward);
                }
            }
        }
        else if (speed >= takeoffspeed || gliding)
        {
            // Plane mode moves forward at speed/20 units per second. Speed 6000 gives 300.
            transform.Translate(0f, 0f, speed / 20f * Time.fixedDeltaTime);
            // Pitch turns into a speed bonus: nose down (positive pitch) adds speed and nose up
            // removes it. easyModeHoverHack is 0 when easy mode has ground under the plane, which
            // turns this effect off.
            float speedBonusChange = easyModeHoverHack * pitch * Time.fixedDeltaTime * altitudeGainSpeedModifier;
            speedModifier += speedBonusChange;
            // While gliding, pulling up cancels any stored bonus at once, so a glide cannot gain
            // speed back by climbing.
            if (gliding && speedBonusChange < 0f && speedModifier > 0f)
            {
                speedModifier = 0f;
            }
            // With defaults the bonus stays between -750 and 3000.
            speedModifier = Mathf.Clamp(speedModifier, -speedModifierMax * 0.25f, speedModifierMax);
            if (speedModifier > 0f)
            {
                // The bonus bleeds toward zero by 1150 per second without crossing it. At a step
                // of 0.02 that is 23 per step, from either sign.
                speedModifier -= Mathf.Min(altitudeModifierBaseline * Time.fixedDeltaTime, speedModifier);
                if (speedModifier < 0f)
                {
                    speedModifier = 0f;
                }
            }
            else if (speedModifier < 0f)
            {
                speedModifier += Mathf.Max(altitudeModifierBaseline * Time.fixedDeltaTime, speedModifier);
                if (speedModifier > 0f)
                {
                    speedModifier = 0f;
                }
            }
        }
        else
        {
            if (speed < takeoffspeed)
            {
                // Taxiing below takeoff speed moves forward but is pinned to the starting height.
                transform.Translate(0f, 0f, speed / 20f * Time.fixedDeltaTime);
                Vector3 position = transform.position;
                position.y = startY;
                transform.position = position;
            }
        }
        Vector3 direction = new Vector3(0f, -1f, 0f);
        RaycastHit groundHit;
        try
        {
            // A short probe keeps the craft on ground. When slow inside a runway zone it reaches 2
            // units further so the craft settles onto the runway.
            float probeLength = groundHitDist + 0.05f;
            if (speed < minimumAirspeed && inRunwayZone)
            {
                probeLength += 2f;
            }
            // A non-runway hit lands the craft, with carriers flagged as a carrier landing. A
            // water hit does nothing, so the grounded state is left as it was.
            if (Physics.Raycast(transform.position, direction, out groundHit, probeLength) && groundHit.collider && !groundHit.collider.CompareTag("runway"))
            {
                print(groundHit.distance);
                if (groundHit.collider.CompareTag("carrier"))
                {
                    settings.carrierLanding = true;
                    Land(groundHit.point.y, true);
                }
                else if (!groundHit.collider.CompareTag("water"))
                {
                    Land(groundHit.point.y, false);
                }
            }
            else if (Physics.Raycast(transform.position + new Vector3(0f, 100f, 0f), new Vector3(0f, -1f, 0f), out groundHit, 170f, runwayMask) && groundHit.collider && ((!vtol && speed < minimumAirspeed) || (vtol && !gliding && speed < 0.2f) || groundHit.point.y + groundHitDist + 0.05f > transform.position.y))
            {
                settings.carrierLanding = false;
                Land(groundHit.point.y, true);
            }
            else
            {
                setGrounded(false);
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the probes are logged, and the rest of the step still runs.
            print("Exception1");
            print(ex);
        }
        float throttle = getThrottle();
        // Throttle -1, 0 and 1 map to speed 0, half of maxSpeed, and maxSpeed.
        float targetSpeed = (throttle + 1f) / 2f * maxSpeed;
        if (gliding)
        {
            // A grounded glider brakes to 0. In the air, a glide decays 0.3% per step for a plane
            // and 1% for a VTOL.
            if (grounded)
            {
                targetSpeed = 0f;
            }
            else if (!vtol)
            {
                targetSpeed = speed * 0.997f;
            }
            else
            {
                targetSpeed = speed * 0.99f;
            }
        }
        else if (!grounded && targetSpeed < minimumAirspeed)
        {
            targetSpeed = minimumAirspeed;
        }
        if (!gliding)
        {
            desiredSpeed = targetSpeed;
        }
        if (!grounded)
        {
            // Airborne targets include the pitch bonus. A gliding craft receives only 20% of a
            // positive bonus.
            targetSpeed = ((!gliding) ? (targetSpeed + speedModifier) : ((!(speedModifier > 0f)) ? (targetSpeed + speedModifier) : (targetSpeed + speedModifier * 0.2f)));
        }
        if (speed != targetSpeed)
        {
            // Speed moves toward the target by throttleRate per second, with airborne braking
            // scaled by decelerationFactor. With throttleRate 1200 and a step of 0.02, grounded
            // acceleration at throttle 0.3 is 24 × 0.2 = 4.8 per step.
            float speedStep = throttleRate * Time.fixedDeltaTime;
            if (!(speed < targetSpeed))
            {
                if (!grounded)
                {
                    speed -= speedStep * decelerationFactor;
                }
                else
                {
                    speedStep = decelRate * Time.fixedDeltaTime;
                    speed -= speedStep;
                }
                if (speed < targetSpeed)
                {
                    speed = targetSpeed;
                }
            }
            else
            {
                speed = ((!grounded || !(throttle < 0.5f)) ? ((!onRunway) ? (speed + speedStep) : (speed + speedStep * 0.35f)) : (speed + speedStep * 0.2f));
                if (speed > targetSpeed)
                {
                    speed = targetSpeed;
                }
            }
        }
        // The speed floor is the minimum airspeed in flight and 0 on the ground or for a VTOL. A
        // glide gets 30% of it, and a gliding airborne VTOL gets three times it.
        float minSpeed = minimumAirspeed;
        if (grounded || vtol)
        {
            minSpeed = 0f;
        }
        if (gliding)
        {
            minSpeed *= 0.3f;
        }
        if (vtol && gliding && !grounded)
        {
            minSpeed = minimumAirspeed * 3f;
        }
        speed = Mathf.Clamp(speed, minSpeed, maxSpeed + speedModifier);
        if (leftExhaust != null)
        {
            // Exhaust push is proportional to the throttle target. Half of maxSpeed gives half of
            // maxExhaustForce.
            float exhaustForce = desiredSpeed / maxSpeed * maxExhaustForce;
            Vector3 force = leftExhaust.force;
            force.z = exhaustForce;
            leftExhaust.force = force;
            if (engineOff)
            {
                leftExhaust.particleEmitter.emit = false;
            }
            else
            {
                leftExhaust.particleEmitter.emit = true;
            }
        }
        if (rightExhaust != null)
        {
            float exhaustForce = desiredSpeed / maxSpeed * maxExhaustForce;
            Vector3 force = rightExhaust.force;
            force.z = exhaustForce;
            rightExhaust.force = force;
            if (engineOff)
            {
                rightExhaust.particleEmitter.emit = false;
            }
            else
            {
                rightExhaust.particleEmitter.emit = true;
            }
        }
        if (settings.soundOn)
        {
            // Engine pitch blends actual speed, target and bonus. At full speed and target with no
            // bonus the blend is 0.5, which gives a small prop pitch of 1.5 in the air.
            float soundSpeed = (speed * 0.35f + desiredSpeed * 0.15f + speedModifier * 0.08f) / maxSpeed;
            if (smallProp)
            {
                audioSource.pitch = ((!grounded) ? Mathf.Lerp(0.8f, 2.2f, soundSpeed) : Mathf.Lerp(0.75f, 2.2f, soundSpeed));
            }
            else if (largeProp)
            {
                audioSource.pitch = Mathf.Lerp(0.9f, 1.3f, soundSpeed);
            }
            else if (smallJet)
            {
                audioSource.pitch = Mathf.Lerp(0.8f, 1.8f, soundSpeed);
            }
            else if (largeJet)
            {
                audioSource.pitch = Mathf.Lerp(0.9f, 1.3f, soundSpeed);
            }
            else if (heli)
            {
                audioSource.pitch = Mathf.Lerp(0.85f, 1.5f, soundSpeed);
            }
            // Sputtering is handled only when sound is on; without sound, OutOfFuel starts the
            // glide directly. The sound level falls 0.3 per second, and below 0.35 the engine cuts
            // out randomly: 7% per step while running, restarting 14% per step. At 0 the glide
            // begins.
            if (sputter)
            {
                if (engineSound <= 0f)
                {
                    audioSource.volume = 0f;
                    engineOff = true;
                    if (!gliding)
                    {
                        Gliding();
                    }
                }
                else if (vtol)
                {
                    // A sputtering VTOL glides at once. Its sound level stops falling near 0.4, so
                    // only the pitch cap applies.
                    if (!gliding)
                    {
                        Gliding();
                    }
                    audioSource.pitch = Mathf.Min(engineSound, audioSource.pitch);
                    if (engineSound > 0.4f)
                    {
                        engineSound -= Time.fixedDeltaTime * 0.4f;
                    }
                }
                else
                {
                    engineSound -= Time.fixedDeltaTime * 0.3f;
                    if (engineSound > 0.35f)
                    {
                        audioSource.pitch = Mathf.Min(engineSound * 2f, audioSource.pitch);
                    }
                    else
                    {
                        audioSource.pitch = 0.7f;
                        if (audioSource.volume == volumeMax)
                        {
                            if (UnityEngine.Random.value < 0.07f)
                            {
                                audioSource.volume = 0f;
                                engineOff = true;
                            }
                        }
                        else if (UnityEngine.Random.value < 0.14f)
                        {
                            audioSource.volume = volumeMax;
                            engineOff = false;
                        }
                    }
                }
            }
        }
        RaycastHit lowestHit;
        // Outside easy mode, any layer-10 collider between the craft and 150 units above it
        // crashes the craft at the hit point.
        if (!settings.easyMode && Physics.Raycast(transform.position + new Vector3(0f, 150f, 0f), new Vector3(0f, -1f, 0f), out lowestHit, 150f, lowestMask) && lowestHit.collider)
        {
            crashPlane(lowestHit.point);
        }
        easyFakeGrounded = false;
        easyModeHoverHack = 1f;
        RaycastHit terrainHit;
        // The probe reaches 35 units below the craft, or 34 in a tunnel. Any hit switches off the
        // pitch speed bonus for this step.
        if (settings.easyMode && Physics.Raycast(transform.position + new Vector3(0f, inTunnel ? 1 : 100, 0f), new Vector3(0f, -1f, 0f), out terrainHit, 135f))
        {
            easyModeHoverHack = 0f;
            if (terrainHit.collider && terrainHit.collider.CompareTag("water"))
            {
                // Within 27.5 units of water, nose-down pitch is eased out. At clearance 0.5 a
                // 20-degree dive turns back 2.25 degrees per step, and within 5 units a descent is
                // pulled back toward the starting height.
                float waterClearance = (transform.position.y - terrainHit.point.y - 2.5f) / 25f;
                if (waterClearance < 1f)
                {
                    if (transform.rotation.eulerAngles.x > 0f && transform.rotation.eulerAngles.x < 180f)
                    {
                        RotatePlane(Mathf.Lerp(-transform.rotation.eulerAngles.x * 0.225f, 0f, waterClearance), 0f, 0f);
                    }
                    if (startY > transform.position.y && waterClearance < 0.1f)
                    {
                        Vector3 position = transform.position;
                        position.y = Mathf.Lerp(startY, transform.position.y, waterClearance * 2f);
                        transform.position = position;
                    }
                }
            }
            else if (speed > minimumAirspeed)
            {
                // Hover height grows from resting height at minimum airspeed to 12 at minimum plus
                // 30% of max. With floor 2750, max 6000 and speed 3650, it is about 6.
                float hoverHeight = Mathf.Lerp(groundHitDist - 0.1f, 12f, (speed - minimumAirspeed) / (maxSpeed * 0.3f));
                float heightRatio = (transform.position.y - terrainHit.point.y) / hoverHeight;
                if (heightRatio < 1f)
                {
                    if (transform.rotation.eulerAngles.x > 0f && transform.rotation.eulerAngles.x < 180f)
                    {
                        RotatePlane(Mathf.Lerp(-transform.rotation.eulerAngles.x * 0.5f, 0f, heightRatio), 0f, 0f);
                    }
                    if (startY > transform.position.y && heightRatio < 0.1f)
                    {
                        Vector3 position = transform.position;
                        position.y = Mathf.Lerp(startY, transform.position.y, heightRatio * 2f);
                        transform.position = position;
                    }
                    // The craft is never allowed below hover height. A lift of more than 5 units
                    // in one step flags the camera to catch up.
                    float hoverY = terrainHit.point.y + hoverHeight;
                    if (transform.position.y < hoverY)
                    {
                        if (hoverY - 5f > transform.position.y)
                        {
                            updateCameraImmediately = true;
                        }
                        Vector3 position = transform.position;
                        position.y = hoverY;
                        transform.position = position;
                    }
                }
            }
            else
            {
                // Below flying speed, easy mode rests the craft on terrain the way Land does, and
                // flattens any nose-down pitch.
                float groundY = terrainHit.point.y + groundHitDist - 0.1f;
                if (groundY > transform.position.y)
                {
                    easyFakeGrounded = true;
                    if (transform.rotation.eulerAngles.x > 0f && transform.rotation.eulerAngles.x < 180f)
                    {
                        Quaternion rotation = transform.rotation;
                        Vector3 rotationAngles = rotation.eulerAngles;
                        rotationAngles.x = 0f;
                        rotation.eulerAngles = rotationAngles;
                        transform.rotation = rotation;
                    }
                    if (groundY - 5f > transform.position.y)
                    {
                        updateCameraImmediately = true;
                    }
                    Vector3 position = transform.position;
                    position.y = groundY;
                    transform.position = position;
                }
            }
        }
        if (propFast != null)
        {
            // Without a slow propeller the fast one is always used. Checking activeInHierarchy
            // avoids toggling objects every step.
            if (propSlow && !(speed >= minimumAirspeed))
            {
                if (!propSlow.gameObject.activeInHierarchy)
                {
                    propSlow.gameObject.SetActive(true);
                    propFast.gameObject.SetActive(false);
                }
                propSlow.speed = speed * 0.4f + 1400f;
            }
            else
            {
                if (!propFast.gameObject.activeInHierarchy)
                {
                    propFast.gameObject.SetActive(true);
                    if (propSlow)
                    {
                        propSlow.gameObject.SetActive(false);
                    }
                }
                propFast.speed = speed * 1f + 1500f;
            }
        }
        if (!grounded)
        {
            flightTime += Time.fixedDeltaTime;
        }
        // Holds the craft inside a fixed rectangle in x and z. Height is left free.
        if (transform.position.x < -29481.21f)
        {
            Vector3 position = transform.position;
            position.x = -29481.21f;
            transform.position = position;
        }
        if (transform.position.z < -30146.12f)
        {
            Vector3 position = transform.position;
            position.z = -30146.12f;
            transform.position = position;
        }
        if (transform.position.x > 29512.79f)
        {
            Vector3 position = transform.position;
            position.x = 29512.79f;
            transform.position = position;
        }
        if (transform.position.z > 50119.79f)
        {
            Vector3 position = transform.position;
            position.z = 50119.79f;
            transform.position = position;
        }
    }

    /// <summary>
    /// Handles triggers by tag. Zones set flags, and stars are consumed and reported to settings.
    /// Any other trigger outside easy mode counts as terrain: it lands on a runway and crashes
    /// otherwise.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("gearcontroller"))
        {
            return;
        }
        if (other.gameObject.CompareTag("airport"))
        {
            inRunwayZone = true;
            // Reads the parent's name, so an airport trigger needs a parent object.
            landedAtAirport = other.gameObject.transform.parent.name;
        }
        else if (other.gameObject.CompareTag("autoland"))
        {
            inAutoLandZone = true;
        }
        else if (other.gameObject.CompareTag("helps"))
        {
            autoLandZone = other.gameObject;
        }
        else if (other.gameObject.CompareTag("star"))
        {
            Destroy(other.gameObject);
            settings.Twinkle(other.transform.position);
            settings.StarCollected();
        }
        else if (other.gameObject.CompareTag("bigstar"))
        {
            Destroy(other.gameObject);
            settings.Twinkle(other.transform.position);
            settings.BigStarCollected();
        }
        else if (other.gameObject.CompareTag("bluestar"))
        {
            // Blue stars are told they were hit rather than destroyed, so their own handler
            // decides what happens.
            other.gameObject.SendMessage("Hit");
            settings.TwinkleBlue(other.gameObject);
            settings.BlueStarCollected();
        }
        else if (other.gameObject.CompareTag("tunnelzone"))
        {
            inTunnel = true;
        }
        else
        {
            if (settings.easyMode)
            {
                return;
            }
            RaycastHit hitInfo = new RaycastHit();
            // A ray from 300 above reaching 60 below finds the surface under the craft for
            // positioning the landing or crash.
            bool hitBelow = Physics.Raycast(transform.position + new Vector3(0f, 300f, 0f), new Vector3(0f, -1f, 0f), out hitInfo, 360f);
            if (other.gameObject.CompareTag("runway") || (hitBelow && hitInfo.collider && hitInfo.collider.CompareTag("runway")))
            {
                // A gliding VTOL that reaches a runway crashes instead of landing.
                if (vtol && gliding)
                {
                    if (hitBelow)
                    {
                        crashPlane(hitInfo.point);
                    }
                    else
                    {
                        crashPlane(transform.position);
                    }
                }
                else if (hitBelow)
                {
                    Land(hitInfo.point.y, true);
                }
                else
                {
                    Land(transform.position.y, true);
                }
            }
            else
            {
                if (settings.easyMode)
                {
                    return;
                }
                if (hitBelow)
                {
                    crashPlane(hitInfo.point);
                }
                else
                {
                    crashPlane(transform.position);
                }
            }
        }
    }

    /// <summary>
    /// Sets crashed so later steps skip flight, moves the craft to the hit point and deactivates
    /// it. settings.showExplosion chooses between the splash and explosion sounds. The poof crafts
    /// get no crash sound here.
    /// </summary>
    public virtual void crashPlane(Vector3 hitpoint)
    {
        crashed = true;
        gameObject.transform.position = hitpoint;
        settings.Crash();
        gameObject.SetActive(false);
        bool splashed = settings.showExplosion(transform.position);
        if (settings.soundOn)
        {
            AudioClip audioClip = settings.explosionAudioClip;
            if (splashed)
            {
                audioClip = settings.splashAudioClip;
            }
            if (!largePoof && !smallPoof)
            {
                // A separate object plays the crash sound, because this craft's own object has
                // just been deactivated.
                GameObject obj = new GameObject();
                obj.transform.position = transform.position;
                AudioSource audioSource = (AudioSource)obj.AddComponent(typeof(AudioSource));
                audioSource.clip = audioClip;
                audioSource.loop = false;
                audioSource.playOnAwake = true;
                audioSource.volume = 1f;
                audioSource.pitch = 1.3f;
                audioSource.rolloffMode = AudioRolloffMode.Linear;
                audioSource.enabled = false;
                audioSource.enabled = true;
            }
        }
    }

    /// <summary>
    /// Leaving the gear controller while moving marks the runway as exited. Leaving an airport
    /// clears the landing name.
    /// </summary>
    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("gearcontroller"))
        {
            if (speed > 0f)
            {
                exitedRunway = true;
            }
        }
        else if (other.gameObject.CompareTag("airport"))
        {
            inRunwayZone = false;
            landedAtAirport = null;
        }
        else if (other.gameObject.CompareTag("autoland"))
        {
            inAutoLandZone = false;
        }
        else if (other.gameObject.CompareTag("helps"))
        {
            autoLandZone = null;
        }
        else if (other.gameObject.CompareTag("tunnelzone"))
        {
            inTunnel = false;
        }
    }

    /// <summary>
    /// Acts only on a change. Lifting off clears the runway and carrier flags.
    /// </summary>
    public virtual void setGrounded(bool newGrounded)
    {
        if (grounded != newGrounded)
        {
            grounded = newGrounded;
            if (!grounded)
            {
                onRunway = false;
                settings.carrierLanding = false;
            }
        }
    }

    public virtual void Hover()
    {
    }

    /// <summary>
    /// Places the craft groundHitDist - 0.1 above the hit height. When slow and groundedRotation is
    /// set, it eases pitch toward that angle by half the fixed step per call. A gliding VTOL
    /// crashes first.
    /// </summary>
    public virtual void Land(float hitPointY, bool runway)
    {
        if (vtol && gliding)
        {
            crashPlane(transform.position);
        }
        onRunway = runway;
        setGrounded(true);
        float y = hitPointY + groundHitDist - 0.1f;
        Vector3 position = transform.position;
        position.y = y;
        transform.position = position;
        if (speed < slowspeed && groundedRotation != 0f && transform.rotation.eulerAngles.x != groundedRotation)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(groundedRotation, transform.eulerAngles.y, transform.eulerAngles.z), Time.fixedDeltaTime * 0.5f);
        }
    }

    public virtual void Play(AudioClip audioClip)
    {
        Play(audioClip, 1f);
    }

    /// <summary>
    /// twinkler may be absent, and then nothing plays. PlayOneShot lets clips overlap.
    /// </summary>
    public virtual void Play(AudioClip audioClip, float pitch)
    {
        if (twinkler)
        {
            twinkler.pitch = pitch;
            twinkler.PlayOneShot(audioClip, 1f);
        }
    }

    /// <summary>
    /// World position 3 units below and 6 ahead of the craft, following its rotation.
    /// </summary>
    public virtual Vector3 GetStarHitLocation()
    {
        return transform.TransformPoint(new Vector3(0f, -3f, 6f));
    }

    /// <summary>
    /// Starts the sputter sequence in FixedUpdate. With sound off, it glides immediately instead.
    /// </summary>
    public virtual void OutOfFuel()
    {
        sputter = true;
        if (!settings.soundOn)
        {
            Gliding();
        }
    }

    /// <summary>
    /// Marks unpowered flight and multiplies dropRate by 20 on each call. A VTOL keeps at least its
    /// minimum airspeed and switches to continuous collision and extrapolation while falling.
    /// </summary>
    public virtual void Gliding()
    {
        gliding = true;
        dropRate *= 20f;
        glideStart = Time.timeSinceLevelLoad;
        if (vtol)
        {
            speed = Mathf.Max(speed, minimumAirspeed);
            rigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
            rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        }
    }

    /// <summary>
    /// Rotates in local axes. NaN arguments are logged with a stack trace and skipped, so the
    /// transform never takes a NaN angle.
    /// </summary>
    public virtual void RotatePlane(float x, float y, float z)
    {
        if (float.IsNaN(x) || float.IsNaN(y) || float.IsNaN(z))
        {
            print(string.Empty + x + "," + y + "," + z);
            print(StackTraceUtility.ExtractStackTrace());
        }
        else
        {
            transform.Rotate(x, y, z);
        }
    }

    /// <summary>
    /// Same NaN guard as RotatePlane, but rotates around world axes.
    /// </summary>
    public virtual void RotatePlaneAroundWorld(float x, float y, float z)
    {
        if (float.IsNaN(x) || float.IsNaN(y) || float.IsNaN(z))
        {
            print("w:" + x + "," + y + "," + z);
            print(StackTraceUtility.ExtractStackTrace());
        }
        else
        {
            transform.Rotate(x, y, z, Space.World);
        }
    }
}
