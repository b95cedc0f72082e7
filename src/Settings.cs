/*
 * Runs one flight session: Awake reads saved options from PlayerPrefs and picks the vehicle, the
 * treasure location and whether skybox cameras are used. Start applies lighting, fog, skybox,
 * input and difficulty, creates the effect objects and calls ChangePlane, which places the chosen
 * plane or animal at a random airport. Update then burns fuel and watches for a crash timeout, an
 * empty tank or a stop after flight, and ends the session through showTotals. showTotals scores
 * stars, mission and landing and adds the result to the saved "stars" count. The public event
 * methods such as StarCollected, Twinkle, Crash and AutoLand update counters or trigger effects
 * and endings.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
 
[Serializable]
public partial class Settings : MonoBehaviour
{
	[NonSerialized]
	public static int planeIndex = 12;
	[NonSerialized]
	public static float starLocPercent = 0.333f;
	public UILabel[] labelsToFixInPhone;
	/// <summary>
	/// Set by Twinkle and read by ProcessTwinkle, so it carries the position from the request to
	/// the spawned object.
	/// </summary>
	private Vector3 twinkleLoc;
	public GameObject wavesWater;
	public GameObject distortedWater;
	public GameObject spawn;
	public bool gameStarted;
	public bool night;
	public UILabel starsLabel;
	public GameObject landButton;
	public bool carrierLanding;
	public GameObject missionLabel;
	public UIToggle showStartScreenToggle;
	public GameObject startScreen;
	public GameObject inGameStuff;
	public GameObject totalsScreen;
	public bool totalsShown;
	public AnimalControl animal;
	public AnimalControl[] animals;
	/// <summary>
	/// Fraction of a full tank (gas 1) burned per second at gasThrottleRate 1; at 0.004 a full tank
	/// lasts 250 seconds.
	/// </summary>
	public float gasDecreaseRate = 0.004f;
	/// <summary>
	/// Both thresholds are compared with gas rounded to two decimals in Update, not with the raw
	/// value.
	/// </summary>
	public float fuelCritical = 0.05f;
	public float fuelWarning = 0.25f;
	/// <summary>
	/// 1 is full and 0 is empty; Start fills it and Update clamps it at 0.
	/// </summary>
	public float gas;
	public UISlider gasSlider;
	public UISprite gasBar;
	public Color gasBarWarningColor;
	public Color gasBarErrorColor;
	public Game game;
	public bool debug;
	public GameObject debugObject;
	public GameObject[] airports;
	/// <summary>
	/// Indexed by airport number minus one, so entry 0 is Airport1 and entry 7 is Airport8.
	/// </summary>
	public bool[] airportLightsOn = new bool[8];
	private bool lightsOn;
	public AudioClip explosionAudioClip;
	public AudioClip splashAudioClip;
	public AudioClip poofAudioClip;
	public AudioClip twinkleAudioClip;
	public bool easyMode;
	public bool freeFlight;
	public Joystick joystick1;
	public Joystick joystick2;
	public Joystick joystick2Base;
	public GameObject throttleLine;
	public bool soundOn = true;
	public Light[] lights;
	public float sensitivity = 0.25f;
	public float[] followDistanceFactorArray;
	public float[] followHeightFactorArray;
	public float followDistanceFactor;
	public float followHeightFactor;
	public Transform target;
	public GameObject targetRenderer;
	public string[] targetRendererArray;
	public GameObject[] planes;
	private Material skybox;
	public Material currentSkybox;
	public bool crashed;
	public bool outOfFuel;
	public PlaneMovement planeMovement;
	public float landingTimer;
	/// <summary>
	/// Stays -1 until ChangePlane first stores the plane index.
	/// </summary>
	public int index = -1;
	/// <summary>
	/// Set only by AutoLand; it makes showTotals award autoLandedLandingPoints ahead of every other
	/// landing case.
	/// </summary>
	private bool autolanded;
	public GameObject[] landscapes;
	/// <summary>
	/// SwitchSkybox() draws from indices 0 to numSkyboxes-1, so each skybox name array needs at
	/// least this many entries.
	/// </summary>
	public int numSkyboxes = 2;
	public bool useSkyboxCamera;
	public GameObject planeFollow;
	public GameObject wingCamera;
	public GameObject speedScript;
	public GameObject pause;
	public GameObject controls;
	public GameObject bigExplosion;
	public GameObject explosion;
	public GameObject explosionPrefab;
	public GameObject splash;
	public GameObject splashPrefab;
	public GameObject poof;
	public GameObject poofPrefab;
	public GameObject dragonPoof;
	public GameObject twinklePrefab;
	public GameObject twinkleBluePrefab;
	public GameObject debugStartingLocation;
	public float debugStartingSpeed = 5000;
	public int babyMaxY = 2000;
	/// <summary>
	/// Taken from realtimeSinceStartup, so the wait after a crash is unaffected by Time.timeScale.
	/// </summary>
	private float crashTimerStartTime;
	public float secondsToWaitAfterCrash = 6;
	public Camera[] cameras;
	public Camera[] skyboxCameras;
	public int cameraIndex;
	public GUITexture[] touchMovementIgnoreButtons;
	public bool inputOK=true;
 	public bool joystickReversed;
	public bool accelerometer;
	public bool touchscreen;
	public bool easyDifficulty=true;
	public bool normalDifficulty;
	public bool hardDifficulty;
	/// <summary>
	/// blueStars and blueStarLocations are parallel arrays, both indexed by blueStarIndex.
	/// </summary>
	public GameObject[] blueStars;
	public string[] blueStarLocations;
	public int blueStarIndex;
	public string[] daySkybox;
	public string[] duskSkybox;
	public string[] nightSkybox;
	/// <summary>
	/// showTotals uses the easy values when easyMode is on and the hard ones otherwise; the three
	/// difficulty flags play no part in scoring.
	/// </summary>
	public int easyStarPointModifier = 1;
	public int hardStarPointModifier = 1;
	public int easyRunwayLandingPoints = 5;
	public int easyGrassLandingPoints = 5;
	public int autoLandedLandingPoints = 5;
	public int hardRunwayLandingPoints = 5;
	public int hardGrassLandingPoints = 5;
	public int easyBonusStarPoints = 10;
	public int hardBonusStarPoints = 10;
	public int easyCarrierLandingPoints = 5;
	public int hardCarrierLandingPoints = 5;
	public int starsCollected;
	public int bigStarsCollected;
	public int blueStarsCollected;
	public int starPoints;
	public int totalPoints;
	public int missionBonus;
	public int landingBonus;

	#region Gameplay
	
	public virtual void Awake()
	{
		// A value of -1 lets the platform use its default frame rate.
		Application.targetFrameRate = -1;
		// The first plane whose name matches wins; null slots are skipped.
		if(Locks.vehicleName != null)
		{
			for(int i=0; i<planes.Length; i++)
			{
				if (planes[i] && planes[i].name.Equals(Locks.vehicleName))
				{
					planeIndex = i;
					break;
				}
			}
		}
		sensitivity = PlayerPrefs.GetFloat("optionsensitivity",0.25f);
		easyMode = PlayerPrefs.GetInt("optioneasymode", 0) == 1;
		freeFlight = PlayerPrefs.GetInt("optionfreeflight", 0) == 1;
		// This only sets night, which excludes one treasure slot and turns on airport lights;
		// Start selects the night lighting with an exact match instead.
		if(PlayerPrefs.GetString("optionenvironment").Contains("Night"))
			night = true;
		
		// Redraws until the index is not 2 and, at night, not 3. With five stars at night, only 0,
		// 1 or 4 are accepted. blueStars needs at least one allowed index or the loop never ends.
		bool found = false;
		while(!found){
			found = true;
			blueStarIndex = UnityEngine.Random.Range(0, blueStars.Length);
			if(blueStarIndex == 2)
				found = false;
			else if(night && blueStarIndex == 3)
				found = false;
		}
		// A null animal makes ChangePlane take the plane branch.
		animal = null;
		Locks.level = Level.Toddler;
		// Each device check can only set useSkyboxCamera; none of them clears it.
		if(Locks.device == Device.AndroidTablet && !string.IsNullOrEmpty(SystemInfo.graphicsDeviceName) &&
			SystemInfo.graphicsDeviceName.Contains("GC1000"))
			useSkyboxCamera = true;
		if(Locks.store == Store.Amazon && Locks.quality == Quality.High)
			useSkyboxCamera = true;
		if(Locks.device == Device.iPhone && !string.IsNullOrEmpty(SystemInfo.deviceModel) && 
			SystemInfo.deviceModel.StartsWith("iPhone6"))
			useSkyboxCamera = true;
		if(Locks.device == Device.iPad && !string.IsNullOrEmpty(SystemInfo.deviceModel) && 
			SystemInfo.deviceModel.StartsWith("iPad4"))
			useSkyboxCamera = true;
		if(planeIndex == 25)
			useSkyboxCamera = true;
		// Turning off both landscape autorotations keeps the screen from rotating between the two
		// landscape orientations.
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
	}
	
	public virtual void Start()
	{
		gas = 1;
		if(Locks.device == Device.AndroidPhone || Locks.device == Device.iPhone)
		{
			// On phones, the listed labels get an outline and the star counter a larger font.
			for(int i=0, iend=labelsToFixInPhone.Length; i<iend; i++)
				labelsToFixInPhone[i].effectStyle = UILabel.Effect.Outline;
			starsLabel.fontSize = 48;
			
		}
		if(!freeFlight)
		{
			// Shows the treasure picked in Awake, turned to a random yaw, and names its place in
			// the mission label.
			GameObject blueStar = blueStars[blueStarIndex];
			if(blueStar)
			{
				blueStar.SetActive(true);
				int angle = UnityEngine.Random.Range(0, 360);
				Vector3 angles = blueStar.transform.eulerAngles;
				angles.y = angle;
				blueStar.transform.eulerAngles = angles;
			}
			missionLabel.GetComponent<UILabel>().text = "The treasure chest is " + blueStarLocations[blueStarIndex] + ".";
		}
		// Free flight waits twice as long after a crash before reloading the scene.
		if(freeFlight)
			secondsToWaitAfterCrash *= 2;
		if(debug)
			debugObject.SetActive(true);
		inputOK = true;
		// ChangePlane must run before SetInGameStuffActive at the end, because that method reads
		// planeMovement.
		ChangePlane(planeIndex);
		cameraIndex = 0;
		crashed = false;
		outOfFuel = false;
		// Any value other than the exact option strings gives a normal joystick. The accelerometer
		// and touchscreen flags are only ever set here, never cleared.
		string joystick = PlayerPrefs.GetString("optionjoystick");
		if(joystick == "Joystick (reversed)")
			joystickReversed = true;
		else
			joystickReversed = false;
		if(joystick == "Accelerometer")
			accelerometer = true;
		else if(joystick == "Touch Screen")
			touchscreen = true;
		// All three flags are cleared first, so an empty or unknown saved value ends with normal
		// difficulty alone.
		easyDifficulty = false;
		normalDifficulty = false;
		hardDifficulty = false;
		string difficulty = PlayerPrefs.GetString("optiondifficulty");
		if(difficulty == "normal")
			normalDifficulty = true;
		else if(difficulty == "easy")
			easyDifficulty = true;
		else if(difficulty == "hard")
			hardDifficulty = true;
		else
			normalDifficulty = true;
		// Every light is turned off, then one is enabled by environment: 0 for day, 1 for sunset,
		// 2 for night. The array therefore needs at least three entries.
		for(int i=0, iend=lights.Length; i<iend; i++)
			lights[i].enabled = false;
		string skyboxName = null;
		soundOn = PlayerPrefs.GetInt("optionsound",1) == 1;
		string environment = PlayerPrefs.GetString("optionenvironment");
		if(environment == "Sunset")
		{
			// Color is a struct, so each channel is changed on a copy and written back. For
			// example, r becomes 163/255, about 0.64.
			Color ambientLight = RenderSettings.ambientLight;
			ambientLight.r = 163f/255f;
			RenderSettings.ambientLight = ambientLight;
			ambientLight = RenderSettings.ambientLight;
			ambientLight.g = 122f/255f;
			RenderSettings.ambientLight = ambientLight;
			ambientLight = RenderSettings.ambientLight;
			ambientLight.b = 71f/255f;
			RenderSettings.ambientLight = ambientLight;
			
			RenderSettings.fog = false;
			int landscapeIndex = UnityEngine.Random.Range(0,numSkyboxes);
			// Start draws from the whole array, while SwitchSkybox() limits its draw to the first
			// numSkyboxes entries.
			skyboxName = duskSkybox[UnityEngine.Random.Range(0, duskSkybox.Length)];
			lights[1].enabled = true;
		}
		else if(environment == "Night")
		{
			// Night uses exponential fog at density 0.00004, with a near-black blue colour set one
			// channel at a time.
			RenderSettings.fog = true;
			skyboxName = nightSkybox[UnityEngine.Random.Range(0, nightSkybox.Length)];
			Color fogColor = RenderSettings.fogColor;
			fogColor.a = 1;
			RenderSettings.fogColor = fogColor;
			fogColor = RenderSettings.fogColor;
			fogColor.r = 8f/255f;
			RenderSettings.fogColor = fogColor;
			fogColor = RenderSettings.fogColor;
			fogColor.g = 8f/255f;
			RenderSettings.fogColor = fogColor;
			fogColor = RenderSettings.fogColor;
			fogColor.b = 17f/255f;
			RenderSettings.fogColor = fogColor;

			RenderSettings.fogDensity = 0.00004f;
			RenderSettings.fogMode = FogMode.Exponential;

			Color ambientLight = RenderSettings.ambientLight;
			ambientLight.r = 78f/255f;
			RenderSettings.ambientLight = ambientLight;
			ambientLight = RenderSettings.ambientLight;
			ambientLight.g = 78f/255f;
			RenderSettings.ambientLight = ambientLight;
			ambientLight = RenderSettings.ambientLight;
			ambientLight.b = 78f/255f;
			RenderSettings.ambientLight = ambientLight;
			
			lights[2].enabled = true;
		}
		//Day
		else
		{
			RenderSettings.fog = false;
			skyboxName = daySkybox[UnityEngine.Random.Range(0, daySkybox.Length)];
			lights[0].enabled = true;

			Color ambientLight = RenderSettings.ambientLight;
			ambientLight.r = 88f/255f;
			RenderSettings.ambientLight = ambientLight;
			ambientLight = RenderSettings.ambientLight;
			ambientLight.g = 88f/255f;
			RenderSettings.ambientLight = ambientLight;
			ambientLight = RenderSettings.ambientLight;
			ambientLight.b = 88f/255f;
			RenderSettings.ambientLight = ambientLight;
		}
		if(!string.IsNullOrEmpty(skyboxName))
		{
			// The loaded material is instantiated, so OnDestroy and SwitchSkybox() destroy this
			// copy rather than the loaded asset.
			skybox = (Material)Instantiate(Resources.Load(skyboxName));
			SwitchSkybox(skybox);
		}
		if(soundOn)
		{
			// With pan and panLevel at 0, the plane's audio plays as centred 2D sound.
			AudioSource targetAudioSource = (AudioSource)target.gameObject.GetComponent(typeof(AudioSource));
			if(targetAudioSource)
			{
				targetAudioSource.pan = 0f;
				targetAudioSource.panLevel = 0f;
			}
		}
		// One instance of each effect; showExplosion uses an instance once and then clears the
		// reference.
		explosion = (GameObject)Instantiate(explosionPrefab);
		splash = (GameObject)Instantiate(splashPrefab);
		poof = (GameObject)Instantiate(poofPrefab);
		// gameStarted stays false behind the start screen until OnPlay; free flight skips the
		// screen.
		if(!freeFlight && PlayerPrefs.GetInt("showstartscreen",1) == 1)
		{
			SetInGameStuffActive(false);
			startScreen.SetActive(true);
		}
		else
		{
			gameStarted = true;
			SetInGameStuffActive(true);
		}
	}
	
	// The start screen's button. A ticked toggle shows the screen again next session.
	public virtual void OnPlay()
	{
		PlayerPrefs.SetInt("showstartscreen", showStartScreenToggle.value ? 1 : 0);
		startScreen.SetActive(false);
		SetInGameStuffActive(true);
		gameStarted = true;
	}
	
	/// <summary>
	/// Restarts the mission label's tween from its beginning; free flight hides that label instead.
	/// </summary>
	public virtual void firstThrottle()
	{
		if(!freeFlight)
		{
			missionLabel.SendMessage("ResetToBeginning");
			missionLabel.SendMessage("Play",true);
		}
	}

	public virtual void missionLabelTweened()
	{
		missionLabel.SetActive(false);
	}
	
	/// <summary>
	/// The label shows small and big stars together; blue stars are counted separately and never
	/// shown here.
	/// </summary>
	public virtual void StarCollected()
	{
		starsCollected++;
		starsLabel.text = "" + (starsCollected + bigStarsCollected);
		starsLabel.SendMessage("ResetToBeginning");
		starsLabel.SendMessage("Play",true);
	}

	public virtual void BigStarCollected()
	{
		bigStarsCollected++;
		starsLabel.text = "" + (starsCollected + bigStarsCollected);
		starsLabel.SendMessage("ResetToBeginning");
		starsLabel.SendMessage("Play",true);
	}

	public virtual void BlueStarCollected()
	{
		blueStarsCollected++;
	}
	
	/// <summary>
	/// Only stores the position and asks spawn for a twinkle; ProcessTwinkle reads twinkleLoc, so
	/// it needs this call first for the position to be right.
	/// </summary>
	public virtual void Twinkle(Vector3 loc)
	{
		twinkleLoc = loc;
		spawn.SendMessage("Next", twinklePrefab);
	}
	
	/// <summary>
	/// The object is positioned and linked to the plane before SetupPos, so SetupPos sees its final
	/// place.
	/// </summary>
	public virtual void ProcessTwinkle(GameObject twinkle)
	{
		twinkle.transform.position = twinkleLoc;
		((Magnetized)twinkle.GetComponent(typeof(Magnetized))).planeMovement = planeMovement;
		twinkle.SendMessage("SetupPos");
		twinkle.SetActive(true);
		planeMovement.Play(twinkleAudioClip);
	}

	/// <summary>
	/// Uses the scene object held in twinkleBluePrefab directly, not a copy. It parents the
	/// treasure 7.5 units further along its local z and turns it to face the plane's yaw plus 180°.
	/// Clearing the field afterwards means only the first call moves anything.
	/// </summary>
	public virtual void TwinkleBlue(GameObject treasure)
	{
		if(twinkleBluePrefab != null)
		{
			GameObject twinkle = twinkleBluePrefab;
			twinkle.transform.position = treasure.transform.position;
			treasure.transform.parent = twinkle.transform;
			treasure.transform.localPosition = new Vector3(treasure.transform.localPosition.x, treasure.transform.localPosition.y, treasure.transform.localPosition.z + 7.5f);
			float angle = planeMovement.gameObject.transform.eulerAngles.y + 180;
			Vector3 rotation = treasure.transform.eulerAngles;
			rotation.y = angle;
			treasure.transform.eulerAngles = rotation;
			((Magnetized)twinkle.GetComponent(typeof(Magnetized))).planeMovement = planeMovement;
			twinkle.SetActive(true);
			twinkleBluePrefab = null;
		}
		// The sound plays three times: now, after 0 to 0.4 s, and after 0.3 to 0.5 s.
		planeMovement.Play(twinkleAudioClip);
		StartCoroutine(PlayAfterWait(UnityEngine.Random.Range(0f,0.4f)));
		StartCoroutine(PlayAfterWait(UnityEngine.Random.Range(0.3f,0.5f)));
	}
	
	public virtual IEnumerator PlayAfterWait(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		planeMovement.Play(twinkleAudioClip);
	}
	
	#endregion
	#region General
	
	/// <summary>
	/// Destroys the active vehicle and the instantiated skybox copy along with this component.
	/// </summary>
	public virtual void OnDestroy()
	{
		if(target && target.gameObject)
			Destroy(target.gameObject);
		if(skybox)
			Destroy(skybox);
	}

	/// <summary>
	/// Example in easy mode with modifier 1: 7 small and 2 big stars give 9, a blue star gives 10
	/// more, and a runway stop (not a carrier) gives 5, for 24 added to the saved "stars" count. A
	/// crash, or not being grounded after leaving the runway, gives no landing bonus.
	/// </summary>
	public virtual void showTotals()
	{
		totalsShown = true;
		starPoints = starsCollected + bigStarsCollected;
		if(easyMode)
			starPoints *= easyStarPointModifier;
		else
			starPoints *= hardStarPointModifier;
		missionBonus = 0;
		if(blueStarsCollected > 0)
			missionBonus = 1;
		if(easyMode)
			missionBonus *= easyBonusStarPoints;
		else
			missionBonus *= hardBonusStarPoints;
		landingBonus = 0;
		if(autolanded)
			landingBonus = autoLandedLandingPoints;
		else if(!crashed && planeMovement.grounded && planeMovement.exitedRunway)
		{
			if(planeMovement.inRunwayZone)
			{
				if(carrierLanding)
				{
					if(easyMode)
						landingBonus = easyCarrierLandingPoints;
					else
						landingBonus = hardCarrierLandingPoints;
				}
				else if(easyMode)
					landingBonus = easyRunwayLandingPoints;
				else
					landingBonus = hardRunwayLandingPoints;
			}
			else if(easyMode)
				landingBonus = easyGrassLandingPoints;
			else
				landingBonus = hardGrassLandingPoints;
		}
		totalPoints = starPoints + missionBonus + landingBonus;
		int stars = PlayerPrefs.GetInt("stars",0);
		stars += totalPoints;
		PlayerPrefs.SetInt("stars",stars);
		PlayerPrefs.Save();
		SetInGameStuffActive(false);
		totalsScreen.SetActive(true);
	}
	
	/// <summary>
	/// After showTotals sets totalsShown, nothing here runs again.
	/// </summary>
	public virtual void Update()
	{
		if(totalsShown)
			return;
		
		if(crashed)
		{
			// Once the wait has passed, free flight reloads the current scene; otherwise the
			// session ends with totals.
			if(Time.realtimeSinceStartup - crashTimerStartTime > secondsToWaitAfterCrash)
			{
				if(freeFlight)
				{
					Application.LoadLevel(Application.loadedLevel);
					totalsShown = true;
					return;
				}
				showTotals();
				return;
			}
		}
		else if(!freeFlight && gas == 0 && easyMode)
		{
			// In easy mode, an empty tank ends the session at once by hiding the vehicle and
			// showing totals.
			OutOfFuelNow();
			showTotals();
		}
		else if(!freeFlight && planeMovement && !planeMovement.infiniteFuel && !planeMovement.onRunway  && gas > 0 && (!planeMovement.vtol || !planeMovement.grounded))
		{
			// Fuel drains only outside free flight, with finite fuel, off the runway, while gas
			// remains, and for VTOL craft only while airborne. At 0.004, a 0.02 s frame and
			// throttle rate 1, that is 0.00008 per frame.
			gas -= gasDecreaseRate * Time.deltaTime * planeMovement.gasThrottleRate;
			if(gas <= 0)
			{
				gas = 0;
				planeMovement.OutOfFuel();
				gasSlider.value = 0;
			}
			else
			{
				// Rounded to two decimals with a floor of 0.01, so the slider is not empty while
				// gas remains; for example 0.004 rounds to 0 and is raised to 0.01. Nothing here
				// resets the bar colour after it changes.
				float gasValue = Mathf.Round(gas * 100) / 100f;
				if(gasValue < 0.01f)
					gasValue = 0.01f;
				gasSlider.value = gasValue;
				if(gasValue <= fuelCritical)
					gasBar.color = gasBarErrorColor;
				else if(gasValue <= fuelWarning)
					gasBar.color = gasBarWarningColor;
			}
		}
		
		if(!freeFlight && planeMovement)
		{
			// After the tank empties, or after more than 20 time units of flight once the runway
			// is left, a speed below 0.0003 held for more than 3.3 s counts as a landing.
			if(gas == 0 || (planeMovement.flightTime > 20 && planeMovement.exitedRunway))
			{
				if(planeMovement.speed < 0.0003f)
				{
					landingTimer += Time.deltaTime;
					if(landingTimer > 3.3f)
					{
						Landed();
						showTotals();
					}
					// Returning here skips the reset below, so the timer builds up only over
					// consecutive slow frames.
					return;
				}
			}
		}
		landingTimer = 0;
	}
	
	public virtual float getFollowDistance()
	{
		return followDistanceFactor;
	}
	
	public virtual float getFollowHeight()
	{
		return followHeightFactor;
	}
		
	public virtual void ChangeCamera()
	{
		ChangeCameraCycle(false);
	}
	
	// Moves to the next camera, round to the first, and leaves only its object active (and its
	// skybox camera's when useSkyboxCamera).
	public virtual void ChangeCameraCycle(bool planeChanged)
	{
		// The index wraps around: with 3 cameras, index 2 moves to 0. When useSkyboxCamera is set,
		// skyboxCameras needs at least as many entries as cameras.
		cameraIndex = (cameraIndex + 1) % cameras.Length;
		for(int i=0; i<cameras.Length; i++)
		{
			cameras[i].gameObject.SetActive(i == cameraIndex);
			if(useSkyboxCamera)
				skyboxCameras[i].gameObject.SetActive(i == cameraIndex);
		}
	}
	
	/// <summary>
	/// The previous vehicle is deactivated before Destroy because Destroy takes effect only at the
	/// end of the frame.
	/// </summary>
	public virtual void ChangePlane(int plane)
	{
		index = plane;
		if(target != null)
		{
			target.gameObject.SetActive(false);
			Destroy(target.gameObject);
		}
		Resources.UnloadUnusedAssets();
		GameObject go;
		if(animal == null)
		{
			go = planes[index];
			go.SetActive(true);
			target = go.transform;
			// Uses the child named "#rend" unless targetRendererArray gives a non-empty name for
			// this index; a shorter array also falls back to "#rend".
			if(targetRendererArray.Length <= index || targetRendererArray[index].Equals(string.Empty))
				targetRenderer = go.transform.FindChild("#rend").gameObject;
			else
				targetRenderer = go.transform.FindChild(targetRendererArray[index]).gameObject;
			planeMovement = (PlaneMovement)target.GetComponent(typeof(PlaneMovement));
			planeMovement.joystick1 = joystick1;
			planeMovement.joystick2 = joystick2;
			planeMovement.settings = this;
			
		}
		else
		{
			animal.gameObject.SetActive(true);
			target = animal.transform;
			targetRenderer = animal.myrenderer.gameObject;
			animal.settings = this;
			planeMovement = null;
		}
		target.transform.position = Vector3.zero;
		target.transform.rotation = Quaternion.identity;
		planeFollow.SendMessage("CalculateDistances");
		// The integer Range excludes its upper bound, so the start airport is Airport1 to
		// Airport7.
		int randomAirportIndex = UnityEngine.Random.Range(1,8);
		GameObject airport = GameObject.Find("Airport" + randomAirportIndex);
		if(planeMovement && planeMovement.vtol)
		{
			// For VTOL craft, the heli starting points of Airports 1 to 7 are activated.
			for(int i=1; i<8; i++)
				GameObject.Find("Airport" + i).transform.Find("HeliStartingPoint").gameObject.SetActive(true);
		}
		GameObject startingPoint = null;
		if(planeMovement && planeMovement.vtol)
			startingPoint = airport.transform.Find("HeliStartingPoint").gameObject;
		else
			startingPoint = airport.transform.Find("StartingPoint").gameObject;
		// Copies the start point's position, then its roll and yaw, then sets the pitch from
		// groundedRotation so the vehicle sits at its resting angle.
		target.transform.position = startingPoint.transform.position;
		float angle = startingPoint.transform.eulerAngles.z;
		Vector3 rotation = target.transform.eulerAngles;
		rotation.z = angle;
		target.transform.eulerAngles = rotation;
		angle = startingPoint.transform.eulerAngles.y;
		rotation = target.transform.eulerAngles;
		rotation.y = angle;
		target.transform.eulerAngles = rotation;
		float groundedAngle = planeMovement.groundedRotation;
		Quaternion quat = target.transform.rotation;
		rotation = quat.eulerAngles;
		rotation.x = groundedAngle;
		quat.eulerAngles = rotation;
		target.transform.rotation = quat;
		followDistanceFactor = followDistanceFactorArray[plane];
		followHeightFactor = followHeightFactorArray[plane];
		if(night)
		{
			lightsOn = true;
			for(int i=1; i<=8; i++)
				TurnOnAirportLights(i);
		}
		// The vehicle is activated before PokeScripts so the follow, wing-camera and control
		// scripts switch to an active target.
		target.gameObject.SetActive(true);
		PokeScripts();
		// Three advances move cameraIndex by 3 and set the camera objects active. With 3 cameras
		// the index returns to where it was; with 4, index 0 becomes 3.
		ChangeCameraCycle(true);
		ChangeCameraCycle(true);
		ChangeCameraCycle(true);
		Time.timeScale = 1.0f;
	}
	
	public virtual void TurnOnAirportLights(int airportIndex)
	{
		// The flag is recorded even when the airport is missing or inactive; only direct children
		// whose names end in "Lights" are switched on.
		airportLightsOn[airportIndex - 1] = true;
		GameObject airport = GameObject.Find("Airport" + airportIndex);
		if(airport == null || !airport.activeInHierarchy)
			return;
		foreach(Transform t in airport.transform)
		{
			if(t.name.EndsWith("Lights"))
				t.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Only objects active in the hierarchy get "SwitchPlane"; controls broadcasts it to all of its
	/// children.
	/// </summary>
	public virtual void PokeScripts()
	{
		if(planeFollow.gameObject.activeInHierarchy)
			planeFollow.SendMessage("SwitchPlane");
		if(wingCamera.gameObject.activeInHierarchy)
			wingCamera.SendMessage("SwitchPlane");
		if(controls.gameObject.activeInHierarchy)
			controls.BroadcastMessage("SwitchPlane");
	}
	
	public virtual void OutOfFuelNow()
	{
		outOfFuel = true;
		gasSlider.value = 0;
		target.gameObject.SetActive(false);
	}
	
	public virtual void Landed()
	{
		target.gameObject.SetActive(false);
	}

	/// <summary>
	/// autolanded is set before showTotals so the auto-landing bonus is applied.
	/// </summary>
	public virtual void AutoLand()
	{
		autolanded = true;
		Landed();
		showTotals();
	}
	
	/// <summary>
	/// The crash time is taken in real time, so Update's wait ignores Time.timeScale.
	/// </summary>
	public virtual void Crash()
	{
		crashed = true;
		ChangeCamera();
		crashTimerStartTime = Time.realtimeSinceStartup;
	}
	
	public virtual bool showExplosion(Vector3 pos)
	{
		RaycastHit hit = new RaycastHit();
		// Casts down from 25 units above the point over 35 units, so it finds surfaces from 25
		// above to 10 below it. A "water" hit places the splash 0.5 above the surface and returns
		// true.
		if (Physics.Raycast(pos + new Vector3(0,25,0), new Vector3(0,-1,0), out hit, 35))
		{
			if(hit.collider.CompareTag("water"))
			{
				splash.transform.position = pos;
				float newHeight = hit.point.y + 0.5f;
				Vector3 newPos = splash.transform.position;
				newPos.y = newHeight;
				splash.transform.position = newPos;
				splash.SetActive(true);
				splash = null;
				return true;
			}
		}
		// Otherwise one effect is chosen in this order: small poof, large poof, big explosion,
		// default explosion. Each is raised 2 to 6 units, used once and then cleared, and the
		// method returns false.
		if(planeMovement.smallPoof)
		{
			poof.transform.position = pos;
			float newHeight = poof.transform.position.y + 2;
			Vector3 newPos = poof.transform.position;
			newPos.y = newHeight;
			poof.transform.position = newPos;
			poof.SetActive(true);
			poof = null;
		}
		else if(planeMovement.largePoof)
		{
			dragonPoof.transform.position = pos;
			float newHeight = dragonPoof.transform.position.y + 3;
			Vector3 newPos = dragonPoof.transform.position;
			newPos.y = newHeight;
			dragonPoof.transform.position = newPos;
			dragonPoof.SetActive(true);
			dragonPoof = null;
		}
		else if(planeMovement.bigExplosion)
		{
			bigExplosion.transform.position = pos;
			float newHeight = bigExplosion.transform.position.y + 6;
			Vector3 newPos = bigExplosion.transform.position;
			newPos.y = newHeight;
			bigExplosion.transform.position = newPos;
			bigExplosion.SetActive(true);
			bigExplosion = null;
		}
		else
		{
			explosion.transform.position = pos;
			float newHeight = explosion.transform.position.y + 2;
			Vector3 newPos = explosion.transform.position;
			newPos.y = newHeight;
			explosion.transform.position = newPos;
			explosion.SetActive(true);
			explosion = null;
		}
		return false;
	}

	public virtual void SwitchSkybox()
	{
		string skyboxName = null;
		string environment = PlayerPrefs.GetString("optionenvironment");
		if(environment == "Sunset")
			skyboxName = duskSkybox[UnityEngine.Random.Range(0, numSkyboxes)];
		else if(environment == "Night")
			skyboxName = nightSkybox[UnityEngine.Random.Range(0, numSkyboxes)];
		//day
		else
			skyboxName = daySkybox[UnityEngine.Random.Range(0, numSkyboxes)];
		if(!string.IsNullOrEmpty(skyboxName))
		{
			// The old copy is destroyed only after the new one is applied, so the sky is never
			// left without a material.
			Material prevSkybox = skybox;
			skybox = (Material)Instantiate(Resources.Load(skyboxName));
			SwitchSkybox(skybox);
			if(prevSkybox)
				Destroy(prevSkybox);
		}
	}
	
	public virtual void SwitchSkybox(Material skybox)
	{
		// With skybox cameras, every camera's Skybox component gets the material; otherwise the
		// global RenderSettings skybox does.
		currentSkybox = skybox;
		if(useSkyboxCamera)
		{
			for(int i=0, iend=skyboxCameras.Length; i<iend; i++)
				((Skybox)skyboxCameras[i].GetComponent(typeof(Skybox))).material = skybox;
		}
		else
			RenderSettings.skybox = skybox;
	}
	
	/// <summary>
	/// Touch screen hides both joystick1 and the throttle line, and accelerometer or touch screen
	/// hides the second joystick. Free flight hides the stars, gas and mission UI, and infinite
	/// fuel hides the gas slider. planeMovement must already be set.
	/// </summary>
	public virtual void SetInGameStuffActive(bool active)
	{
		inGameStuff.SetActive(active);
		if(accelerometer || touchscreen)
		{
			joystick2.gameObject.SetActive(false);
			joystick2Base.gameObject.SetActive(false);
		}
		else
		{
			joystick2.gameObject.SetActive(active);
			joystick2Base.gameObject.SetActive(active);
		}
		if(touchscreen)
		{
			joystick1.gameObject.SetActive(false);
			throttleLine.SetActive(false);
		}
		else
		{
			joystick1.gameObject.SetActive(active);
			throttleLine.SetActive(active);
		}
		if(freeFlight)
		{
			starsLabel.gameObject.SetActive(false);
			gasSlider.gameObject.SetActive(false);
			missionLabel.gameObject.SetActive(false);
		}
		if(planeMovement.infiniteFuel)
			gasSlider.gameObject.SetActive(false);
	}
	
	#endregion
}
