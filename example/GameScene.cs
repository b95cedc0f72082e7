// The game scene, built in code as the scene file would hold it (scenes are not written): the
// host's part, shared by the example and the tests. Values are wired as the inspector would.
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Holds what Build wires, so that callers can reach the plane, sticks, controls, water, distance
/// readout and pause menu without searching the scene.
/// </summary>
public class GameScene
{
	public Settings settings;
	public PlaneMovement plane;
	public Joystick throttle, stick;
	public GUITexture cameraButton;
	public GameObject controls, water;
	public Distance distance;
	public Pause pause;
	/// <summary>
	/// Build passes this same instance to Settings.twinkleAudioClip, so it can be compared by
	/// reference.
	/// </summary>
	public AudioClip twinkleClip = new AudioClip { name = "Twinkle" };

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent; a null
	/// parent leaves it in world space.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent, Vector3.zero).AddComponent<T>();
	}

	/// <summary>
	/// The box spans localPosition ± size/2 on each axis. For example, Ground at y -50 with height
	/// 100 has its top face at y 0.
	/// </summary>
	public static Collider Box(string name, Transform parent, Vector3 localPosition, Vector3 size, string tag = "Untagged", int layer = 0, bool trigger = false)
	{
		GameObject go = Make(name, parent, localPosition);
		go.tag = tag;
		go.layer = layer;
		Collider box = go.AddComponent<Collider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// The object is deactivated as soon as it is made. Until something calls SetActive(true),
	/// GameObject.Find, physics queries and message delivery all skip it.
	/// </summary>
	static GameObject Hidden(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Adds a GUITexture beside the component, so its guiTexture shortcut returns the inset; On
	/// reads that inset to place touches.
	/// </summary>
	static T Ui<T>(string name, Rect inset) where T : Component
	{
		T c = Add<T>(name);
		c.gameObject.AddComponent<GUITexture>().pixelInset = inset;
		return c;
	}

	// The plane chosen in the plane select screen, flying to the mission's destination airport.
	public static GameScene Build(int destinationAirport)
	{
		// This runs before any GameObject is created here, because each GameObject constructor
		// registers itself in PlayerLoop.objects.
		PlayerLoop.NewScene();
		Locks.vehicleName = "Plane";
		Game.destinationAirport = destinationAirport;
		var scene = new GameScene();
		Settings s = scene.settings = Add<Settings>("Settings");

		// The ground is 30000 by 30000 with its top at y 0, so it lies under every airport on the
		// 3000-unit ring.
		Box("Ground", null, new Vector3(0, -50, 0), new Vector3(30000, 100, 30000));
		// The sea's top face is at y 1 and it spans z 7000 to 11000, outside the airport ring; it
		// is tagged water on layer 10.
		scene.water = Box("Sea", null, new Vector3(0, -1, 9000), new Vector3(4000, 4, 4000), "water", 10).gameObject;
		for (int i = 1; i <= 7; i++)
		{
			// i * 360 is an integer that is then divided by 7f, giving steps of 360/7 degrees. i =
			// 1 gives about 51.4 degrees, placing Airport1 near (2346, 0, 1870); i = 7 is a full
			// turn, giving (0, 0, 3000).
			float angle = i * 360 / 7f * Mathf.Deg2Rad;
			Transform airport = Make("Airport" + i, null, new Vector3(3000 * (float)System.Math.Sin(angle), 0, 3000 * (float)System.Math.Cos(angle))).transform;
			// This object sits at the scene root, not under the airport, and takes the airport's
			// world position.
			Make("Airport" + i + "FinishPoint", null, airport.position);
			// The runway is 1 unit high around y 0, so its top is at y 0.5, the height used by
			// StartingPoint. Its length of 1200 spans z -600 to 600 around the airport.
			Box("Runway", airport, Vector3.zero, new Vector3(60, 1, 1200), "runway", 9);
			// Layer 2 is the one the four-argument-free Physics.Raycast skips, so these trigger
			// boxes never stop a default ray, unlike the runway, ground and sea.
			Box("Zone", airport, Vector3.zero, new Vector3(300, 100, 1400), "airport", 2, true);
			Box("Gear", airport, Vector3.zero, new Vector3(80, 20, 1300), "gearcontroller", 2, true);
			Box("Star", airport, new Vector3(0, 2, -450), new Vector3(10, 10, 10), "star", 2, true);
			// The start point lies on the runway top, 100 units behind the star at z -450; the
			// helicopter start beside it stays inactive.
			Make("StartingPoint", airport, new Vector3(0, 0.5f, -550));
			Make("HeliStartingPoint", airport, new Vector3(100, 0.5f, -550)).SetActive(false);
		}

		// The plane starts inactive, and layer 2 keeps its own box out of default raycasts.
		GameObject planeObject = Hidden("Plane");
		planeObject.layer = 2;
		Collider body = planeObject.AddComponent<Collider>();
		// The trigger box runs from y 0.5 to 2.5 above the plane's origin and is 10 by 10 across.
		body.center = new Vector3(0, 1.5f, 0);
		body.size = new Vector3(10, 2, 10);
		body.isTrigger = true;
		planeObject.AddComponent<AudioSource>();
		PlaneMovement plane = scene.plane = planeObject.AddComponent<PlaneMovement>();
		plane.smallProp = true;
		plane.throttleRate = 3000;
		plane.twinkler = Add<AudioSource>("Twinkler", planeObject.transform);
		Add<Renderer>("#rend", planeObject.transform);
		// There is one plane, so each follow factor array holds a single entry at index 0.
		s.planes = new[] { planeObject };
		s.targetRendererArray = new string[0];
		s.followDistanceFactorArray = new[] { 30f };
		s.followHeightFactorArray = new[] { 8f };

		s.blueStars = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Treasure0 is at x 1500 and Treasure1 at x -1500, both at y 20 and z 1500;
			// blueStarLocations names them by the same index.
			s.blueStars[i] = Box("Treasure" + i, null, new Vector3(1500 - 3000 * i, 20, 1500), new Vector3(20, 20, 20), "bluestar", 2, true).gameObject;
			s.blueStars[i].AddComponent<TreasureChest>();
			s.blueStars[i].SetActive(false);
		}
		s.blueStarLocations = new[] { "on the east island", "on the west island" };
		s.twinkleBluePrefab = Hidden("TwinkleBlue");
		s.twinkleBluePrefab.AddComponent<Magnetized>();
		s.twinklePrefab = Hidden("Twinkle");
		s.twinklePrefab.AddComponent<Magnetized>();
		s.spawn = Add<Spawn>("Spawn").gameObject;
		s.spawn.GetComponent<Spawn>().settings = s.gameObject;
		Add<SpawnPool>("Twinkles").poolName = "Twinkles";
		s.twinkleAudioClip = scene.twinkleClip;
		s.explosionAudioClip = new AudioClip { name = "Explosion" };
		s.splashAudioClip = new AudioClip { name = "Splash" };

		s.labelsToFixInPhone = new UILabel[0];
		s.inGameStuff = new GameObject("InGameStuff");
		s.startScreen = Hidden("StartScreen");
		s.showStartScreenToggle = Add<UIToggle>("ShowAgain", s.startScreen.transform);
		s.showStartScreenToggle.value = true;
		s.totalsScreen = Hidden("TotalsScreen");
		s.starsLabel = Add<UILabel>("StarsLabel", s.inGameStuff.transform);
		s.starsLabel.gameObject.AddComponent<UITweener>();
		s.missionLabel = Add<UILabel>("MissionLabel", s.inGameStuff.transform).gameObject;
		s.missionLabel.AddComponent<UITweener>();
		s.gasSlider = Add<UISlider>("GasSlider", s.inGameStuff.transform);
		s.gasBar = Add<UISprite>("GasBar", s.gasSlider.transform);
		s.gasBarWarningColor = new Color(1, 0.8f, 0);
		s.gasBarErrorColor = new Color(1, 0, 0);
		s.lights = new[] { Add<Light>("Day"), Add<Light>("Sunset"), Add<Light>("Night") };
		s.daySkybox = new[] { "DaySky" };
		s.duskSkybox = new[] { "DuskSky" };
		s.nightSkybox = new[] { "NightSky" };
		s.explosionPrefab = Hidden("Explosion");
		s.splashPrefab = Hidden("Splash");
		s.poofPrefab = Hidden("Poof");
		s.bigExplosion = Hidden("BigExplosion");
		s.dragonPoof = Hidden("DragonPoof");

		// The throttle is 100 wide and 200 tall near the left edge. The stick and its base share
		// one 140-square inset at x 860.
		s.joystick1 = scene.throttle = Ui<Joystick>("Throttle", new Rect(20, 20, 100, 200));
		s.joystick2 = scene.stick = Ui<Joystick>("Stick", new Rect(860, 20, 140, 140));
		s.joystick2Base = Ui<Joystick>("StickBase", new Rect(860, 20, 140, 140));
		s.throttleLine = new GameObject("ThrottleLine");

		// Index 0 is the follow camera and index 1 the wing camera. Only these two get
		// SmoothFollow; the tower camera gets none.
		s.cameras = new[] { Add<Camera>("FollowCamera"), Add<Camera>("WingCamera"), Add<Camera>("TowerCamera") };
		s.planeFollow = s.cameras[0].gameObject;
		s.wingCamera = s.cameras[1].gameObject;
		foreach (GameObject camera in new[] { s.planeFollow, s.wingCamera }) camera.AddComponent<SmoothFollow>().settings = s;
		s.planeFollow.tag = "MainCamera";

		s.controls = scene.controls = new GameObject("Controls");
		s.controls.AddComponent<Controls>().settings = s;
		Add<Airspeed>("Airspeed", s.controls.transform).settings = s;
		Add<AltitudeScript>("Altitude", s.controls.transform).settings = s;
		Add<DirectionScript>("Direction", s.controls.transform).settings = s;
		// Distance also needs a GUIText on its own object.
		scene.distance = Add<Distance>("Distance", s.controls.transform);
		scene.distance.gameObject.AddComponent<GUIText>();
		scene.distance.settings = s;

		// Ui gives this button a zero-size inset, so under Rect.Contains no touch position ever
		// falls inside it. Its own GUITexture then becomes buttonCamera.
		scene.cameraButton = Ui<CameraButton>("CameraButton", new Rect()).guiTexture;
		scene.cameraButton.GetComponent<CameraButton>().buttonCamera = scene.cameraButton;
		scene.cameraButton.GetComponent<CameraButton>().settings = s;
		s.pause = new GameObject("Pause");
		scene.pause = s.pause.AddComponent<Pause>();
		scene.pause.settings = s;
		scene.pause.buttonMainMenu = Hidden("MainMenuButton");
		scene.pause.buttonBackToGame = Hidden("BackToGameButton");
		return scene;
	}

	// A finger held on a stick at an offset from its centre, in halves of its size.
	public static Touch On(Joystick joystick, float x, float y, int finger, TouchPhase phase)
	{
		Rect pad = joystick.guiTexture.pixelInset;
		// Example: the throttle's inset (20, 20, 100, 200) has centre (70, 120). So x = 0, y = 1
		// gives (70, 220), the top edge, and y = -1 gives (70, 20), the bottom edge.
		return new Touch { fingerId = finger, phase = phase, position = new Vector2(pad.center.x + x * pad.width / 2, pad.center.y + y * pad.height / 2) };
	}
}
