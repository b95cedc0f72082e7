using System;
using UnityEngine;

[Serializable]
public class PlaneMovement : MonoBehaviour
{
    private float glideStart;

    public bool engineOff;

    public float fuelRate = 1f;

    public bool bigExplosion;

    public bool infiniteFuel;

    public Transform rend;

    public AudioSource twinkler;

    public GameObject startingPoint;

    public bool ufo;

    private float engineSound = 1f;

    private bool inTunnel;

    public GameObject hippo;

    public bool smallPoof;

    public bool largePoof;

    public GameObject dragon;

    public bool leaveSettings;

    public RotateProp propFast;

    public RotateProp propSlow;

    public float flightTime;

    [NonSerialized]
    public static float decelRate = 600f;

    public float gasThrottleRate;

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

    private int runwayMask = 1 << 9;

    private int lowestMask = 1 << 10;

    private bool startOfPlay = true;

    private float rotationx;

    public float lastHoriz;

    private float speedModifier = 0.0f;

    private float easyModeHoverHack = 1f;

    private float directionLinedUpStartTime;

    public float rotationy;

    public float rotationz;

    private float positionx;

    public float positiony;

    private float positionz;

    public Settings settings;

    public float windMultiplier = 1f;

    public float highRotLerpMax;

    public float lowRotLerpMax;

    public bool rotateNormalOnGround;

    public float upDownResponsiveness = 30f;

    public float rotationRate = 60f;

    public float maxSpeed = 6000f;

    public float maxRotation = 70f;

    public float rotateBackRotation = 80f;

    private float maxBank = 30f;

    public float dampening = 0.5f;

    public float takeoffspeed = 1800f;

    public float easyMinimumAirspeed = 1500f;

    public float minimumAirspeed = 1500f;

    public float hardMinimumAirspeed = 1500f;

    private float minimumAirspeedFactor;

    public float slowspeed = 400f;

    public float startingSpeed;

    public float throttleRate = 350f;

    public float decelerationFactor = 2f;

    public bool developmentMode;

    public float groundedRotation = 0f;

    private bool landing;

    public bool grounded = true;

    public bool easyFakeGrounded;

    private float groundFriction = 20f;

    public GameObject gear;

    public float realisticSoftModifier = 5.3f;

    public float dropRate = 10f;

    public float vtolDropRate;

    public float vtolOutOfGasRotation;

    private bool sputter;

    public float bankRate = 70f;

    public float groundHitDist = 0.23f;

    public float groundHitDistCheck = 2f;

    public float developmentModeThrottle = -1f;

    public bool brakeAutomatically = true;

    public bool vtol;

    public float vtolHoverMax = 2000f;

    public float vtolTransMax = 8000f;

    public float vtolResponsiveness = 3f;

    public bool blimp;

    public float speed;

    public float desiredSpeed;

    private float rightleftsoft;

    private float rightleftsoftabs;

    private float updownsoft;

    private float updownsoftabs;

    public bool realistic;

    public bool crashed;

    public Joystick joystick1;

    public Joystick joystick2;

    public ParticleAnimator leftExhaust;

    public ParticleAnimator rightExhaust;

    public float maxExhaustForce = 5f;

    public int maxY = 30000;

    private bool alwaysTrue = true;

    private GameObject autoLandZone;

    public string landedAtAirport;

    private AudioSource audioSource;

    public bool playLandingSound = true;

    private float volume;

    private bool volumeDone;

    public bool smallProp;

    public bool largeProp;

    public bool smallJet;

    public bool largeJet;

    public bool heli;

    public bool fast;

    public float babyFastSpeed;

    public float babySlowSpeed;

    public float babyFlyHeight = 340f;

    private float inputModifier = 1f;

    private float lastTouchVal;

    public virtual void GoFast(bool goFast)
    {
        fast = goFast;
    }

    public virtual void Start()
    {
        inRunwayZone = false;
        inAutoLandZone = false;
        exitedRunway = false;
        // Unless leaveSettings is set, the tuning values set in the inspector are overwritten with
        // these defaults.
        if (!leaveSettings)
        {
            takeoffspeed = 2750f;
            easyMinimumAirspeed = 2750f;
            minimumAirspeed = 2750f;
            hardMinimumAirspeed = 2750f;
            slowspeed = 1200f;
            // -1 marks throttleRate as unset.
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
        // Sensitivity bands scale turn rate (num) and stick input (inputModifier). Realistic mode
        // softens both further.
        float num = 0f;
        if (settings.sensitivity < 0.25f)
        {
            num = 0.4f;
            inputModifier = 0.7f;
        }
        else if (settings.sensitivity < 0.5f)
        {
            num = 0.6f;
            inputModifier = 0.8f;
        }
        else if (settings.sensitivity > 0.75f)
        {
            num = 1.3f;
            inputModifier = 1.1f;
        }
        else if (settings.sensitivity > 0.5f)
        {
            num = 1f;
            inputModifier = 1f;
        }
        else
        {
            num = 0.8f;
            inputModifier = 0.9f;
        }
        if (realistic)
        {
            num *= 0.75f;
            inputModifier *= 0.88f;
        }
        rotationRate *= num;
        upDownResponsiveness *= inputModifier;
        speed = startingSpeed;
        desiredSpeed = startingSpeed;
        if (developmentMode)
        {
            // The development throttle starts at the position matching startingSpeed on the [-1,1]
            // scale.
            developmentModeThrottle = desiredSpeed / maxSpeed * 2f - 1f;
        }
        setGrounded(true);
        if (settings.hardDifficulty)
        {
            minimumAirspeed = hardMinimumAirspeed;
        }
        else if (settings.easyDifficulty)
        {
            minimumAirspeed = easyMinimumAirspeed;
        }
        minimumAirspeedFactor = minimumAirspeed;
        crashed = false;
        audioSource = (AudioSource)GetComponent(typeof(AudioSource));
        volumeMax = audioSource.volume;
        if (heli)
        {
            volumeMax = 0.31f;
            audioSource.volume = volumeMax;
        }
        maxY = settings.babyMaxY;
        // Baby mode multiplies maxSpeed by 13 for the fast mode. The slow cruise speed is 75% of
        // the original maxSpeed.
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
        notYetThrottled = true;
        SoundOn();
    }

    public virtual void SoundOn()
    {
        if (settings.soundOn)
        {
            audioSource.playOnAwake = true;
            audioSource.Play();
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            // Toggling enabled restarts the source so that playOnAwake takes effect.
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
        float num = 0f;
        if (settings.touchscreen)
        {
            bool flag = false;
            int i = 0;
            for (int length = Input.touches.Length; i < length; i++)
            {
                Touch touch = Input.touches[i];
                Vector2 position = Input.touches[i].position;
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                {
                    // Touch height maps to [-1,1], with the screen top giving -1. With several
                    // touches, the last active one wins.
                    float num2 = (1f - position.y / (float)Screen.height) * 2f - 1f;
                    flag = true;
                    num = num2;
                }
            }
            if (!flag)
            {
                num = 0f;
            }
        }
        else if (developmentMode)
        {
            num = Input.GetAxis("Vertical") * 1.2f;
        }
        else if (!settings.accelerometer)
        {
            num = joystick2.position.y / 2f;
            num *= 1.2f;
            if (settings.joystickReversed)
            {
                num = 0f - num;
            }
            if (!joystick2.gameObject.activeSelf)
            {
                num = 0f;
            }
        }
        else
        {
            Vector3 zero = Vector3.zero;
            zero.x = 0f - Input.acceleration.y;
            zero.z = Input.acceleration.x;
            // The tilt vector is normalised only when its length exceeds 1, so shaking cannot give
            // extra authority.
            if (zero.sqrMagnitude > 1f)
            {
                zero.Normalize();
            }
            num = 0f - zero.x;
            // The resting forward tilt of the device is added as an offset before scaling, then
            // the result is clamped to [-1,1].
            num += startingAccelerometerVerticalRotation;
            num *= accelerometerVertFactorHigh;
            num = Mathf.Clamp(num, -1f, 1f);
        }
        return num * inputModifier;
    }

    public virtual float getHorizontalAxis()
    {
        float num = 0f;
        if (settings.touchscreen)
        {
            bool flag = false;
            Vector2 vector = default(Vector2);
            int i = 0;
            for (int length = Input.touches.Length; i < length; i++)
            {
                vector = Input.touches[i].position;
                Touch touch = Input.touches[i];
                if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
                {
                    float num2 = vector.x / (float)Screen.width * 2f - 1f;
                    touchScreenTouching = true;
                    lastTouchVal = num2;
                    num = num2;
                    flag = true;
                }
            }
            if (!flag)
            {
                touchScreenTouching = false;
                // With no touch, the last touch steering value is kept so a released finger does
                // not snap the plane level.
                num = lastTouchVal;
            }
        }
        else if (developmentMode)
        {
            num = Input.GetAxis("Horizontal") * 1.5f;
        }
        else if (!settings.accelerometer)
        {
            num = joystick2.position.x * 1.5f;
            if (!joystick2.gameObject.activeSelf)
            {
                num = 0f;
            }
        }
        else
        {
            Vector3 zero = Vector3.zero;
            zero.x = 0f - Input.acceleration.y;
            zero.z = Input.acceleration.x;
            if (zero.sqrMagnitude > 1f)
            {
                zero.Normalize();
            }
            num = zero.z * accelerometerHorizFactorHigh;
            num = Mathf.Clamp(num, -1f, 1f);
            // Tilt steering is smoothed toward its target at horizLerp per second.
            lastHoriz = Mathf.Lerp(lastHoriz, num, Time.fixedDeltaTime * horizLerp);
            num = lastHoriz;
        }
        lastHoriz = num;
        return num * inputModifier;
    }

    public virtual float getThrottle()
    {
        float num = 0f;
        if (settings.touchscreen)
        {
            // On touch screens, any touch means full throttle and no touch means idle.
            num = ((!touchScreenTouching) ? (-1f) : 1f);
        }
        else if (developmentMode)
        {
            float num2 = 1f;
            if (Input.GetKey(KeyCode.Space))
            {
                developmentModeThrottle += num2 * Time.fixedDeltaTime;
            }
            if (Input.GetKey(KeyCode.P))
            {
                developmentModeThrottle += num2 * Time.fixedDeltaTime;
            }
            if (Input.GetKey(KeyCode.L))
            {
                developmentModeThrottle -= num2 * Time.fixedDeltaTime;
            }
            developmentModeThrottle = Mathf.Clamp(developmentModeThrottle, -1f, 1f);
            num = developmentModeThrottle;
        }
        else if (!joystick1.gameObject.activeSelf)
        {
            num = -1f;
        }
        else
        {
            num = joystick1.position.y;
        }
        // Before the first throttle, a centred stick counts as idle (-1) rather than half power.
        if (notYetThrottled && num == 0f)
        {
            num = -1f;
        }
        // The first push above -0.9 after the game starts is reported once to settings.
        if (notYetThrottled && settings.gameStarted && !(num <= -0.9f))
        {
            notYetThrottled = false;
            settings.firstThrottle();
        }
        else if (num < -0.99f)
        {
            num = -1f;
        }
        // Fuel use runs from 70% of fuelRate at idle to 100% at full throttle.
        gasThrottleRate = Mathf.Lerp(0.7f * fuelRate, 1f * fuelRate, (num + 1f) * 0.5f);
        return num;
    }

    public virtual void fadeIn()
    {
        // Volume starts at -0.3, so the engine stays silent for 0.5 s and then rises at 0.6 per
        // second up to volumeMax.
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
        // While crashed, nothing moves, except that the engine fade-in above may still run.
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
            if (fast)
            {
                desiredSpeed = babyFastSpeed;
            }
            else if (speed >= 1f)
            {
                desiredSpeed = babySlowSpeed;
            }
        }
        float num = -1f;
        rotationx = transform.eulerAngles.x;
        rotationy = transform.eulerAngles.y;
        rotationz = transform.eulerAngles.z;
        positionx = transform.position.x;
        positiony = transform.position.y;
        positionz = transform.position.z;
        float y = positiony;
        float num2 = transform.localEulerAngles.x;
        // Euler x is mapped to (-180, 180] so that nose up comes out negative and nose down
        // positive.
        while (num2 >= 180f)
        {
            num2 -= 360f;
        }
        while (num2 < -180f)
        {
            num2 += 360f;
        }
        if (speed >= minimumAirspeed || gliding)
        {
            float num3 = getVerticalAxis() * Time.fixedDeltaTime * upDownResponsiveness;
            if (!grounded || speed >= takeoffspeed)
            {
                float num4 = 0f;
                if ((speed >= takeoffspeed || !(num3 < 0f)) && !grounded)
                {
                    num4 = num3;
                }
                else
                {
                    if (grounded && num3 > 0f)
                    {
                        num3 = 0f;
                    }
                    // Between minimumAirspeed and takeoffspeed, pitch authority ramps from a third
                    // up to full. On the ground, nose-down input is zeroed so the plane cannot
                    // push into the runway.
                    num4 = Mathf.Lerp(num3 / 3f, num3, (speed - minimumAirspeedFactor) / (takeoffspeed - minimumAirspeedFactor));
                }
                if (!grounded || !(num3 > 0f))
                {
                    // Within 300 units below maxY, nose-up authority fades linearly to zero. For
                    // example, at maxY - 150, num5 = 150, which becomes 150 after inversion, so
                    // the pitch is scaled by 0.5.
                    float num5 = positiony - (float)(maxY - 300);
                    if (gliding && !grounded)
                    {
                        // A glider in the air always has its pull-up halved (210 becomes 90/300 =
                        // 0.3 of the input) so it cannot climb back freely.
                        num5 = 210f;
                    }
                    if (num5 > 0f && num3 < 0f)
                    {
                        num5 = Mathf.Clamp(num5, 0f, 300f);
                        num5 = 300f - num5;
                        num4 = Mathf.Lerp(0f, num3, num5 / 300f);
                    }
                    if (gliding && !grounded)
                    {
                        // At low glide speed the nose is pushed down by up to 2.3 per step. The
                        // push fades out as speed reaches about 54% of maxSpeed (1 / 1.85).
                        num4 = Mathf.Lerp(num4 + 2.3f, num4, speed / maxSpeed * 1.85f);
                    }
                    // Pitch input fades to zero as the signed pitch approaches lowRotLerpMax (53)
                    // nose down or highRotLerpMax (39) nose up. This acts as a soft pitch limit.
                    num4 = ((!(num2 < 0f)) ? Mathf.Lerp(num4, 0f, num2 / lowRotLerpMax) : Mathf.Lerp(num4, 0f, (0f - num2) / highRotLerpMax));
                    if (vtol)
                    {
                        RaycastHit hitInfo = default(RaycastHit);
                        num = 1f;
                        if (Physics.Raycast(transform.position + new Vector3(0f, 3f, 0f), new Vector3(0f, -1f, 0f), out hitInfo, 100f) && (bool)hitInfo.collider && !(hitInfo.distance <= 0f) && !(hitInfo.distance >= 60f))
                        {
                            num = hitInfo.distance / 60f;
                            // Near the ground (ray hit under 60 units) a VTOL's pitch input is
                            // damped: nose down to 25-100% and nose up to 50-100%, scaled by
                            // height / 60.
                            num4 = ((!(num4 < 0f)) ? (num4 * Mathf.Lerp(0.25f, 1f, num)) : (num4 * Mathf.Lerp(0.5f, 1f, num)));
                        }
                    }
                    RotatePlane(num4, 0f, 0f);
                }
            }
            // Hard pitch limits applied after the soft limit: the nose is held to at most 60
            // degrees up (Euler x 300) and 80 degrees down.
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
        float num6 = maxRotation;
        float num7 = rotateBackRotation;
        if (easyFakeGrounded || grounded)
        {
            num6 = 20f;
        }
        // By default yaw follows the current bank (rightleftsoft), so a banked plane turns. On the
        // ground this is replaced by direct stick steering.
        float num8 = Time.fixedDeltaTime * rotationRate * rightleftsoft;
        float horizontalAxis = getHorizontalAxis();
        if (grounded)
        {
            if (ufo && !(speed > 0.003f))
            {
                lastHoriz = 0f;
            }
            else if (!(speed <= 0f) || !settings.accelerometer || !startOfPlay)
            {
                // When using tilt control, steering is ignored at the start of play until the
                // plane exceeds speed 10. This keeps the phone's resting tilt from swinging the
                // plane before it rolls.
                if (settings.accelerometer && startOfPlay && speed < 10f)
                {
                    lastHoriz = 0f;
                }
                else
                {
                    startOfPlay = false;
                    num8 = Time.fixedDeltaTime * rotationRate * horizontalAxis * 0.2f;
                    if (rotateNormalOnGround)
                    {
                        num8 *= 0.2f;
                    }
                    else if (speed < 500f)
                    {
                        // Below speed 500 ground steering is boosted up to 2x, so a stopped or
                        // slow plane can still turn on the spot.
                        num8 *= Mathf.Lerp(2f, 1f, speed / 500f);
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
            // A gliding VTOL spins its rendered model, with the spin growing to 12 degrees per
            // step, and feeds this spin into roll as a fake stick input.
            if (vtolOutOfGasRotation < 12f)
            {
                vtolOutOfGasRotation += Time.fixedDeltaTime * 3f;
            }
            rend.Rotate(0f, vtolOutOfGasRotation, 0f, Space.World);
            lastHoriz = vtolOutOfGasRotation / 12f;
            horizontalAxis = lastHoriz;
        }
        RotatePlaneAroundWorld(0f, num8, 0f);
        bool flag = false;
        float num9 = default(float);
        // Bank input is accepted only when it moves the roll back inside num6 degrees or the plane
        // is already inside. On the ground it is never accepted.
        if (rotationz > num6 && rotationz < 180f)
        {
            if (horizontalAxis > 0f)
            {
                flag = true;
            }
        }
        else if (rotationz < 360f - num6 && rotationz > 180f)
        {
            if (horizontalAxis < 0f)
            {
                flag = true;
            }
        }
        else
        {
            flag = true;
        }
        // num9 is the roll as a fraction of the bank limit. For example, roll 14 with a limit of
        // 70 gives 0.2.
        num9 = ((!(rotationz > 180f)) ? (rotationz / num6) : ((360f - rotationz) / num6));
        if (grounded)
        {
            flag = false;
        }
        if (realistic)
        {
            if (rotationz < num7)
            {
                RotatePlane(0f, 0f, rightleftsoftabs * Time.fixedDeltaTime * -100f * dampening);
            }
            if (rotationz > 360f - num7)
            {
                RotatePlane(0f, 0f, rightleftsoftabs * Time.fixedDeltaTime * 100f * dampening);
            }
            if (!grounded)
            {
                // In realistic mode bank authority shrinks as roll builds, but only once the roll
                // is past 70% of the limit.
                float num10 = 1f - rightleftsoftabs / realisticSoftModifier;
                if (num9 < 0.7f)
                {
                    num10 = 1f;
                }
                float num11 = 1f;
                float x = Time.fixedDeltaTime * bankRate * num11 * horizontalAxis * -1f * num10;
                RotatePlane(0f, 0f, x);
                if (transform.eulerAngles.z < 180f && transform.eulerAngles.z > num6)
                {
                    Vector3 angles = transform.eulerAngles;
                    angles.z = num6;
                    transform.eulerAngles = angles;
                }
                else if (transform.eulerAngles.z > 180f && transform.eulerAngles.z < 360f - num6)
                {
                    Vector3 angles = transform.eulerAngles;
                    angles.z = 360f - num6;
                    transform.eulerAngles = angles;
                }
            }
        }
        if (!realistic && flag)
        {
            RotatePlane(0f, 0f, Time.fixedDeltaTime * bankRate * (1f - rightleftsoftabs) * horizontalAxis * -1f);
        }
        if (rotationz > 0f && rotationz < 90f)
        {
            // Roll is converted to a signed value in [-1,1] that is 0.022 per degree. Values just
            // under 360 wrap to small positives: 350 gives 7.92 - 7.7 = 0.22.
            rightleftsoft = rotationz * 2.2f / 100f * -1f;
        }
        if (rotationz > 270f)
        {
            rightleftsoft = 7.92f - rotationz * 2.2f / 100f;
        }
        // Pitch feedback is refreshed only above slowspeed. Below that the last value is kept.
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
        // A dead zone of +/-0.01 stops the self-levelling from jittering around level.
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
            if (rotationz < num7)
            {
                RotatePlane(0f, 0f, rightleftsoftabs * Time.fixedDeltaTime * -100f * dampening);
            }
            if (rotationz > 360f - num7)
            {
                RotatePlane(0f, 0f, rightleftsoftabs * Time.fixedDeltaTime * 100f * dampening);
            }
        }
        float num12 = dampening;
        // In Baby mode, the last 50 units under maxY raise the nose-down restoring rate toward 10x
        // dampening, which pushes the plane back down.
        if (Locks.level == Level.Baby && positiony > (float)maxY - 50f)
        {
            float num13 = positiony + 50f - (float)maxY;
            num13 = Mathf.Clamp(num13, num13, num13 + 300f);
            num12 = Mathf.Lerp(dampening, dampening * 10f, num13 / 300f);
        }
        if (rotationx < num7)
        {
            RotatePlane(updownsoftabs * Time.fixedDeltaTime * -50f * dampening, 0f, 0f);
        }
        if (rotationx > 360f - num7)
        {
            RotatePlane(updownsoftabs * Time.fixedDeltaTime * 30f * num12, 0f, 0f);
        }
        // Below vtolTransMax a VTOL rises or sinks directly according to pitch instead of flying
        // forward. Forward motion blends in linearly between vtolHoverMax and vtolTransMax.
        if (vtol && !(speed >= vtolTransMax))
        {
            if (speed >= minimumAirspeed)
            {
                float num14 = 0f - transform.localEulerAngles.x;
                while (num14 > 180f)
                {
                    num14 -= 360f;
                }
                while (num14 < -180f)
                {
                    num14 += 360f;
                }
                num14 *= Time.fixedDeltaTime;
                num14 *= vtolResponsiveness;
                // The ground-distance factor is reused from the pitch step when it already ran in
                // this frame. -1 means it was not computed.
                if (num == -1f)
                {
                    num = 1f;
                    RaycastHit hitInfo2 = default(RaycastHit);
                    if (Physics.Raycast(transform.position + new Vector3(0f, 3f, 0f), new Vector3(0f, -1f, 0f), out hitInfo2, 100f) && (bool)hitInfo2.collider && !(hitInfo2.distance <= 0f) && !(hitInfo2.distance >= 60f))
                    {
                        num = hitInfo2.distance / 60f;
                    }
                }
                num14 = ((!(num14 > 0f)) ? (num14 * Mathf.Lerp(0.05f, 1f, num)) : (num14 * Mathf.Lerp(0.8f, 1f, num)));
                float num15 = speed * 0.001f;
                // The climb rate is scaled by speed / 1000, but never below 1.
                num14 *= Mathf.Clamp(num15, 1f, num15);
                if (speed > vtolHoverMax)
                {
                    num14 = Mathf.Lerp(num14, 0f, (speed - vtolHoverMax) / (vtolTransMax - vtolHoverMax));
                }
                if (gliding)
                {
                    // A gliding VTOL falls faster each second, down to -30 per step.
                    if (vtolDropRate > -30f)
                    {
                        vtolDropRate -= Time.fixedDeltaTime * 2f;
                    }
                    transform.Translate(0f, vtolDropRate, 0f, Space.World);
                }
                else
                {
                    transform.Translate(0f, num14, 0f, Space.World);
                }
                if (speed > vtolHoverMax)
                {
                    float num16 = Mathf.Lerp(0f, speed / 20f * Time.fixedDeltaTime, (speed - vtolHoverMax) / (vtolTransMax - vtolHoverMax));
                    if (blimp)
                    {
                        num16 = speed / 20f * Time.fixedDeltaTime;
                    }
                    transform.Translate(0f, 0f, num16);
                }
            }
        }
        else if (speed >= takeoffspeed || gliding)
        {
            transform.Translate(0f, 0f, speed / 20f * Time.fixedDeltaTime);
            // Pitch turns into a speed bonus: nose down (positive num2) adds speed and nose up
            // removes it. easyModeHoverHack is 0 when easy mode has ground under the plane, which
            // turns this effect off.
            float num17 = easyModeHoverHack * num2 * Time.fixedDeltaTime * altitudeGainSpeedModifier;
            speedModifier += num17;
            // While gliding, a nose-up change wipes out any stored positive bonus, so a glider
            // cannot trade a dive for a climb.
            if (gliding && num17 < 0f && speedModifier > 0f)
            {
                speedModifier = 0f;
            }
            // The bonus is held between -25% of speedModifierMax and speedModifierMax, i.e. -750
            // to 3000 with the defaults.
            speedModifier = Mathf.Clamp(speedModifier, (0f - speedModifierMax) * 0.25f, speedModifierMax);
            if (speedModifier > 0f)
            {
                // The bonus bleeds back toward zero at altitudeModifierBaseline per second. Min()
                // keeps a positive value from crossing zero.
                speedModifier -= Mathf.Min(altitudeModifierBaseline * Time.fixedDeltaTime, speedModifier);
                if (speedModifier < 0f)
                {
                    speedModifier = 0f;
                }
            }
            else if (speedModifier < 0f)
            {
                // Max() takes the larger of the step and the negative modifier, which is always
                // the positive step, so this moves back toward zero. The clamp that follows stops
                // it from overshooting.
                speedModifier += Mathf.Max(altitudeModifierBaseline * Time.fixedDeltaTime, speedModifier);
                if (speedModifier > 0f)
                {
                    speedModifier = 0f;
                }
            }
        }
        else
        {
            // Below take-off speed the plane rolls forward but its height is held at the
            // start-of-step value, so it cannot leave the ground.
            if (speed < takeoffspeed)
            {
                transform.Translate(0f, 0f, speed / 20f * Time.fixedDeltaTime);
                Vector3 position = transform.position;
                position.y = y;
                transform.position = position;
            }
        }
        Vector3 direction = new Vector3(0f, -1f, 0f);
        RaycastHit hitInfo3;
        try
        {
            float num18 = groundHitDist + 0.05f;
            // When slow inside an airport zone, the ground probe reaches 2 units further so that
            // taxiing stays grounded over bumps.
            if (speed < minimumAirspeed && inRunwayZone)
            {
                num18 += 2f;
            }
            // This short downward probe lands on carriers and any non-runway ground except water.
            // Runway hits are ignored here and are handled by the masked runway ray below.
            if (Physics.Raycast(transform.position, direction, out hitInfo3, num18) && (bool)hitInfo3.collider && !hitInfo3.collider.CompareTag("runway"))
            {
                print(hitInfo3.distance);
                if (hitInfo3.collider.CompareTag("carrier"))
                {
                    settings.carrierLanding = true;
                    Land(hitInfo3.point.y, true);
                }
                else if (!hitInfo3.collider.CompareTag("water"))
                {
                    Land(hitInfo3.point.y, false);
                }
            }
            else if (Physics.Raycast(transform.position + new Vector3(0f, 100f, 0f), new Vector3(0f, -1f, 0f), out hitInfo3, 170f, runwayMask) && (bool)hitInfo3.collider && ((!vtol && speed < minimumAirspeed) || (vtol && !gliding && speed < 0.2f) || hitInfo3.point.y + groundHitDist + 0.05f > transform.position.y))
            {
                settings.carrierLanding = false;
                Land(hitInfo3.point.y, true);
            }
            else
            {
                setGrounded(false);
            }
        }
        catch (Exception ex)
        {
            print("Exception1");
            print(ex);
        }
        // Throttle in [-1,1] is mapped to a target speed in [0, maxSpeed]. For example, a throttle
        // of 0 with maxSpeed 6000 gives 3000.
        float throttle = getThrottle();
        float num19 = (throttle + 1f) / 2f * maxSpeed;
        if (gliding)
        {
            if (grounded)
            {
                num19 = 0f;
            }
            else if (!vtol)
            {
                // A gliding plane aims for 99.7% of its current speed each step (a VTOL aims for
                // 99%), so it decays geometrically instead of following the stick.
                num19 = speed * 0.997f;
            }
            else
            {
                num19 = speed * 0.99f;
            }
        }
        else if (!grounded && num19 < minimumAirspeed)
        {
            num19 = minimumAirspeed;
        }
        if (!gliding)
        {
            desiredSpeed = num19;
        }
        if (!grounded)
        {
            // While gliding, a positive altitude bonus counts at only 20%, so a glide loses energy
            // overall. A negative bonus counts in full.
            num19 = ((!gliding) ? (num19 + speedModifier) : ((!(speedModifier > 0f)) ? (num19 + speedModifier) : (num19 + speedModifier * 0.2f)));
        }
        if (speed != num19)
        {
            float num21 = throttleRate * Time.fixedDeltaTime;
            if (!(speed < num19))
            {
                if (!grounded)
                {
                    speed -= num21 * decelerationFactor;
                }
                else
                {
                    // Ground braking uses the fixed static decelRate rather than throttleRate *
                    // decelerationFactor. At 600/s and 50 Hz that takes 12 speed units off per
                    // step.
                    num21 = decelRate * Time.fixedDeltaTime;
                    speed -= num21;
                }
                if (speed < num19)
                {
                    speed = num19;
                }
            }
            else
            {
                // On the ground with less than half throttle the plane gains speed at 20% of
                // throttleRate, and on a runway at 35%. This keeps taxiing slow until the stick is
                // pushed well forward.
                speed = ((!grounded || !(throttle < 0.5f)) ? ((!onRunway) ? (speed + num21) : (speed + num21 * 0.35f)) : (speed + num21 * 0.2f));
                if (speed > num19)
                {
                    speed = num19;
                }
            }
        }
        float num22 = minimumAirspeed;
        if (grounded || vtol)
        {
            num22 = 0f;
        }
        if (gliding)
        {
            num22 *= 0.3f;
        }
        if (vtol && gliding && !grounded)
        {
            num22 = minimumAirspeed * 3f;
        }
        // The upper clamp includes speedModifier, so a dive can carry speed past maxSpeed by up to
        // speedModifierMax (3000). The lower bound is 0 on the ground and for VTOL, 30% of
        // minimumAirspeed while gliding, and 3x minimumAirspeed for a gliding VTOL in the air.
        speed = Mathf.Clamp(speed, num22, maxSpeed + speedModifier);
        if (leftExhaust != null)
        {
            float num23 = desiredSpeed / maxSpeed * maxExhaustForce;
            Vector3 force = leftExhaust.force;
            force.z = num23;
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
            float num24 = desiredSpeed / maxSpeed * maxExhaustForce;
            Vector3 force2 = rightExhaust.force;
            force2.z = num24;
            rightExhaust.force = force2;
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
            float num25 = (speed * 0.35f + desiredSpeed * 0.15f + speedModifier * 0.08f) / maxSpeed;
            if (smallProp)
            {
                audioSource.pitch = ((!grounded) ? Mathf.Lerp(0.8f, 2.2f, num25) : Mathf.Lerp(0.75f, 2.2f, num25));
            }
            else if (largeProp)
            {
                audioSource.pitch = Mathf.Lerp(0.9f, 1.3f, num25);
            }
            else if (smallJet)
            {
                audioSource.pitch = Mathf.Lerp(0.8f, 1.8f, num25);
            }
            else if (largeJet)
            {
                audioSource.pitch = Mathf.Lerp(0.9f, 1.3f, num25);
            }
            else if (heli)
            {
                audioSource.pitch = Mathf.Lerp(0.85f, 1.5f, num25);
            }
            // After fuel runs out, the engine sound winds down. Once it reaches zero, or at once
            // for a VTOL, the plane enters Gliding.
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
                        // In the sputter phase, each step has a 7% chance of cutting a full-volume
                        // engine and a 14% chance of restoring a silent one. This gives the
                        // coughing effect.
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
        RaycastHit hitInfo4;
        // Outside easy mode, anything on the lowest layer within 150 units under the plane counts
        // as a crash.
        if (!settings.easyMode && Physics.Raycast(transform.position + new Vector3(0f, 150f, 0f), new Vector3(0f, -1f, 0f), out hitInfo4, 150f, lowestMask) && (bool)hitInfo4.collider)
        {
            crashPlane(hitInfo4.point);
        }
        easyFakeGrounded = false;
        easyModeHoverHack = 1f;
        RaycastHit hitInfo5;
        // Easy mode keeps the plane above the terrain. Inside tunnels the probe starts only 1 unit
        // up so the tunnel roof is not hit.
        if (settings.easyMode && Physics.Raycast(transform.position + new Vector3(0f, inTunnel ? 1 : 100, 0f), new Vector3(0f, -1f, 0f), out hitInfo5, 135f))
        {
            easyModeHoverHack = 0f;
            if ((bool)hitInfo5.collider && hitInfo5.collider.CompareTag("water"))
            {
                // Over water, below 27.5 units up, the nose is lifted and the descent of this step
                // is partly undone. This lets the plane skim the water instead of crashing.
                float num26 = (transform.position.y - hitInfo5.point.y - 2.5f) / 25f;
                if (num26 < 1f)
                {
                    if (transform.rotation.eulerAngles.x > 0f && transform.rotation.eulerAngles.x < 180f)
                    {
                        RotatePlane(Mathf.Lerp((0f - transform.rotation.eulerAngles.x) * 0.225f, 0f, num26), 0f, 0f);
                    }
                    if (y > transform.position.y && num26 < 0.1f)
                    {
                        Vector3 position = transform.position;
                        position.y = Mathf.Lerp(y, transform.position.y, num26 * 2f);
                        transform.position = position;
                    }
                }
            }
            else if (speed > minimumAirspeed)
            {
                // The minimum hover height grows from ground contact to 12 units as speed rises
                // past minimumAirspeed, reaching full height at 30% of maxSpeed above it.
                float num27 = Mathf.Lerp(groundHitDist - 0.1f, 12f, (speed - minimumAirspeed) / (maxSpeed * 0.3f));
                float num28 = (transform.position.y - hitInfo5.point.y) / num27;
                float num29 = num28;
                if (num29 < 1f)
                {
                    if (transform.rotation.eulerAngles.x > 0f && transform.rotation.eulerAngles.x < 180f)
                    {
                        RotatePlane(Mathf.Lerp((0f - transform.rotation.eulerAngles.x) * 0.5f, 0f, num29), 0f, 0f);
                    }
                    if (y > transform.position.y && num28 < 0.1f)
                    {
                        Vector3 position = transform.position;
                        position.y = Mathf.Lerp(y, transform.position.y, num28 * 2f);
                        transform.position = position;
                    }
                    float num30 = hitInfo5.point.y + num27;
                    if (transform.position.y < num30)
                    {
                        // A correction of more than 5 units asks the camera to snap rather than
                        // follow smoothly.
                        if (num30 - 5f > transform.position.y)
                        {
                            updateCameraImmediately = true;
                        }
                        Vector3 position = transform.position;
                        position.y = num30;
                        transform.position = position;
                    }
                }
            }
            else
            {
                // Below minimumAirspeed easy mode fakes ground contact. Pitch is levelled and the
                // plane sits at ground height, which limits the bank to 20.
                float num31 = hitInfo5.point.y + groundHitDist - 0.1f;
                if (num31 > transform.position.y)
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
                    if (num31 - 5f > transform.position.y)
                    {
                        updateCameraImmediately = true;
                    }
                    Vector3 position = transform.position;
                    position.y = num31;
                    transform.position = position;
                }
            }
        }
        if (propFast != null)
        {
            // The slow prop model is shown below minimumAirspeed and the fast one at or above it.
            // Each is toggled only when its state changes.
            if ((bool)propSlow && !(speed >= minimumAirspeed))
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
                    if ((bool)propSlow)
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
        // Hard limits of the playable area: the position is clamped on x and z every step.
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

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("gearcontroller"))
        {
            return;
        }
        // Zone triggers set flags used by the landing and steering logic. landedAtAirport is taken
        // from the trigger's parent name.
        if (other.gameObject.CompareTag("airport"))
        {
            inRunwayZone = true;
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
            UnityEngine.Object.Destroy(other.gameObject);
            settings.Twinkle(other.transform.position);
            settings.StarCollected();
        }
        else if (other.gameObject.CompareTag("bigstar"))
        {
            UnityEngine.Object.Destroy(other.gameObject);
            settings.Twinkle(other.transform.position);
            settings.BigStarCollected();
        }
        else if (other.gameObject.CompareTag("bluestar"))
        {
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
            // Easy mode never crashes from a collision.
            if (settings.easyMode)
            {
                return;
            }
            RaycastHit hitInfo = new RaycastHit();
            bool num = Physics.Raycast(transform.position + new Vector3(0f, 300f, 0f), new Vector3(0f, -1f, 0f), out hitInfo, 360f);
            // Touching a runway, or any collider above one, lands the plane. A gliding VTOL
            // crashes even there.
            if (other.gameObject.CompareTag("runway") || (num && (bool)hitInfo.collider && hitInfo.collider.CompareTag("runway")))
            {
                if (vtol && gliding)
                {
                    if (num)
                    {
                        crashPlane(hitInfo.point);
                    }
                    else
                    {
                        crashPlane(transform.position);
                    }
                }
                else if (num)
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
                if (num)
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

    public virtual void crashPlane(Vector3 hitpoint)
    {
        crashed = true;
        base.gameObject.transform.position = hitpoint;
        settings.Crash();
        base.gameObject.SetActive(false);
        // showExplosion's result selects the splash clip over the explosion clip.
        bool num = settings.showExplosion(transform.position);
        if (settings.soundOn)
        {
            AudioClip audioClip = settings.explosionAudioClip;
            if (num)
            {
                audioClip = settings.splashAudioClip;
            }
            // A temporary object plays the crash sound because this object was just deactivated
            // and its own AudioSource stops.
            if (!largePoof && !smallPoof)
            {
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

    public virtual void setGrounded(bool newGrounded)
    {
        // Leaving the ground clears the runway and carrier flags. Calls that do not change the
        // state have no effect.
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

    public virtual void Land(float hitPointY, bool runway)
    {
        // A gliding VTOL that touches ground is a crash. Execution still continues into the
        // landing code below.
        if (vtol && gliding)
        {
            crashPlane(transform.position);
        }
        onRunway = runway;
        setGrounded(true);
        // The plane is placed groundHitDist - 0.1 above the hit, inside the ground probe's reach
        // (groundHitDist + 0.05), so it stays grounded next step.
        float y = hitPointY + groundHitDist - 0.1f;
        Vector3 position = transform.position;
        position.y = y;
        transform.position = position;
        // When slow, the pitch eases toward groundedRotation at half the step rate per step.
        if (speed < slowspeed && groundedRotation != 0f && transform.rotation.eulerAngles.x != groundedRotation)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(groundedRotation, transform.eulerAngles.y, transform.eulerAngles.z), Time.fixedDeltaTime * 0.5f);
        }
    }

    public virtual void Play(AudioClip audioClip)
    {
        Play(audioClip, 1f);
    }

    public virtual void Play(AudioClip audioClip, float pitch)
    {
        if ((bool)twinkler)
        {
            twinkler.pitch = pitch;
            twinkler.PlayOneShot(audioClip, 1f);
        }
    }

    public virtual Vector3 GetStarHitLocation()
    {
        return transform.TransformPoint(new Vector3(0f, -3f, 6f));
    }

    public virtual void OutOfFuel()
    {
        sputter = true;
        if (!settings.soundOn)
        {
            Gliding();
        }
    }

    public virtual void Gliding()
    {
        gliding = true;
        // The drop rate grows 20x each time this is called, so calling it twice compounds.
        dropRate *= 20f;
        glideStart = Time.timeSinceLevelLoad;
        if (vtol)
        {
            // A VTOL keeps at least minimumAirspeed so that its fall path is used. Continuous
            // detection stops a fast fall from tunnelling through the ground.
            speed = Mathf.Max(speed, minimumAirspeed);
            rigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
            rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        }
    }

    public virtual void RotatePlane(float x, float y, float z)
    {
        // Any NaN component drops the whole rotation for this step and is logged with its call
        // stack. Applying it would leave the transform NaN from then on.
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

    public virtual void RotatePlaneAroundWorld(float x, float y, float z)
    {
        // NaN angles are logged with a stack trace instead of being applied, because a single NaN
        // rotation would corrupt the transform for good. This is the world-space counterpart of
        // RotatePlane.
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
