// Jobs outside the flight: the animal, the gallery, touch controls, random placement, effects and
// island distances.
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlTests : EngineTest
{
	/// <summary>
	/// Makes a bare joystick whose 100-square inset starts at x, so sticks placed at x 0 and x 200
	/// do not overlap.
	/// </summary>
	static T Stick<T>(float x) where T : Joystick
	{
		T stick = Make<T>("Stick");
		stick.gameObject.AddComponent<GUITexture>().pixelInset = new Rect(x, 0, 100, 100);
		return stick;
	}

	/// <summary>
	/// The default is finger 0 in the Moved phase. GameScene.On places the touch, so x and y are in
	/// halves of the stick's size from its centre.
	/// </summary>
	static Touch Finger(Joystick stick, float x, float y, int finger = 0, TouchPhase phase = TouchPhase.Moved)
	{
		return GameScene.On(stick, x, y, finger, phase);
	}

	[Fact]
	public void TheAnimalWalksRunsAndStandsOnTheGround()
	{
		// The ground's centre is at y -5 with height 10, so its top face is at y 0.
		GameScene.Box("Ground", null, new Vector3(0, -5, 0), new Vector3(1000, 10, 1000));
		var settings = Make<Settings>("Settings");
		settings.gameObject.SetActive(false);
		settings.joystick2 = Stick<Joystick>(0);
		var animal = Make<AnimalControl>("Animal");
		Animator animator = animal.gameObject.AddComponent<Animator>();
		animal.settings = settings;
		animal.transform.position = new Vector3(0, 3, 0);
		// A Began touch at the stick's centre. The animal, dropped from y 3, must be at ground
		// level by the end of this one frame.
		Input.touches = new[] { Finger(settings.joystick2, 0, 0, 0, TouchPhase.Began) };
		PlayerLoop.Run(1);
		Assert.Equal(0, animal.transform.position.y, 0.001f);
		// Full forward deflection (y = 1) for one second gives the Run state at animator speed 0.9
		// and about 17 to 18 units of travel along z.
		Input.touches = new[] { Finger(settings.joystick2, 0, 1) };
		Seconds(1);
		Assert.Equal("Run", animator.state);
		Assert.Equal(0.9f, animator.speed, 0.001f);
		Assert.InRange(animal.transform.position.z, 17, 18.1f);
		// Half deflection switches to Walk with animator speed 1.4.
		Input.touches = new[] { Finger(settings.joystick2, 0, 0.5f) };
		PlayerLoop.Run(2);
		Assert.Equal("Walk", animator.state);
		Assert.Equal(1.4f, animator.speed, 0.001f);
		// Lifting the finger returns the animal to Idle_Look within two frames.
		Input.touches = new[] { Finger(settings.joystick2, 0, 0, 0, TouchPhase.Ended) };
		PlayerLoop.Run(2);
		Assert.Equal("Idle_Look", animator.state);
	}

	[Fact]
	public void TheGallerySlidesBetweenItsModels()
	{
		var gallery = Make<gallery_script>("Gallery");
		// Three models; the first frame lines their pointers up 2 apart at x 0, 2 and 4.
		gallery.gallery_items = new[] { "Plane", "Boat", "Train" }.Select(n => new gallery_item { name = n, model = new GameObject(n).transform }).ToArray();
		PlayerLoop.Run(1);
		Assert.Equal(new[] { 0f, 2, 4 }, gallery.gallery_items.Select(i => i.pointer.position.x));
		Assert.Equal("Plane", GUI.labels.Last());
		// A click at x 150 near the top steps one item forward. Half a second later every pointer
		// has slid 2 to the left and the label reads Boat.
		GUI.click = new Vector2(150, 25);
		PlayerLoop.Run(1);
		Seconds(0.5f);
		Assert.Equal(new[] { -2f, 0, 2 }, gallery.gallery_items.Select(i => i.pointer.position.x));
		Assert.Equal("Boat", GUI.labels.Last());
		Assert.Equal(9, GUI.labels.Count(l => l == "Boat"));
		// Three clicks back from the second item end on the first, so stepping back stops at index
		// 0 rather than wrapping.
		for (int i = 0; i < 3; i++)
		{
			GUI.click = new Vector2(50, 25);
			PlayerLoop.Run(1);
		}
		Seconds(1);
		Assert.Equal(new[] { 0f, 2, 4 }, gallery.gallery_items.Select(i => i.pointer.position.x));
		// Item 1's pointer turns 26 degrees per second of Time.time, wrapped into 0..360.
		Assert.Equal(Mathf.Repeat(Time.time * 26, 360), gallery.gallery_items[1].pointer.eulerAngles.y, 0.1f);
		// Buttons 15 below the top of a 768-high screen, at x 20, 130 and 240, each request their
		// own gallery level.
		foreach (var (x, level) in new[] { (20, "gallery"), (130, "gallery 2"), (240, "gallery 3") })
		{
			GUI.click = new Vector2(x, 768 - 15);
			PlayerLoop.Run(1);
			Assert.Equal(level, Application.requestedLevel);
		}
	}

	[Fact]
	public void TouchControlsPressButtonsAndMoveBodies()
	{
		var button = Make<SButton>("Button");
		// The inset (400, 0, 50, 50) has its centre at (425, 25), which is where finger 2 presses.
		button.gameObject.AddComponent<GUITexture>().pixelInset = new Rect(400, 0, 50, 50);
		button.upState = new Texture2D();
		button.downState = new Texture2D();
		var body = Make<JoystickMover>("Body");
		body.moveJoystick = Stick<SJoystick>(0);
		body.rotateJoystick = Stick<SJoystick>(200);
		// Three fingers begin in one frame: finger 0 on the move stick, finger 1 on the rotate
		// stick and finger 2 on the button.
		Input.touches = new[] { Finger(body.moveJoystick, 0, 0, 0, TouchPhase.Began), Finger(body.rotateJoystick, 0, 0, 1, TouchPhase.Began), new Touch { fingerId = 2, phase = TouchPhase.Began, position = new Vector2(425, 25) } };
		PlayerLoop.Run(1);
		Assert.True(button.isButtonDown());
		Assert.Same(button.downState, button.guiTexture.texture);
		// Finger 2 ends, which releases the button and restores the up texture. Meanwhile the move
		// stick is pushed forward and the rotate stick right.
		Input.touches = new[] { Finger(body.moveJoystick, 0, 1), Finger(body.rotateJoystick, 1, 0, 1), new Touch { fingerId = 2, phase = TouchPhase.Ended } };
		PlayerLoop.Run(1);
		Assert.False(button.isButtonDown());
		Assert.Same(button.upState, button.guiTexture.texture);
		Input.touches = new[] { Finger(body.moveJoystick, 0, 1), Finger(body.rotateJoystick, 1, 0, 1) };
		// After one second of both pushes, the body has turned 80 degrees and travelled 5.5 to 6.1
		// units. It ends past x 2 because it turns while moving.
		Seconds(1);
		Assert.Equal(80, body.transform.eulerAngles.y, 0.01f);
		Assert.InRange(body.transform.position.magnitude, 5.5f, 6.1f);
		Assert.True(body.transform.position.x > 2);
		// Finger 2 presses again. On the next frame it stays Stationary while finger 3 ends
		// elsewhere, and the button must stay down.
		Input.touches = new[] { new Touch { fingerId = 2, phase = TouchPhase.Began, position = new Vector2(425, 25) } };
		PlayerLoop.Run(1);
		Input.touches = new[] { new Touch { fingerId = 2, phase = TouchPhase.Stationary, position = new Vector2(425, 25) }, new Touch { fingerId = 3, phase = TouchPhase.Ended, position = new Vector2(600, 300) } };
		PlayerLoop.Run(1);
		Assert.True(button.isButtonDown());
		Assert.Same(button.downState, button.guiTexture.texture);
	}

	[Fact]
	public void TheCharacterFallsToTheGroundAndWalks()
	{
		GameScene.Box("Ground", null, new Vector3(0, -5, 0), new Vector3(1000, 10, 1000));
		Make<Camera>("Camera").tag = "MainCamera";
		var walker = Make<JoystickWalker>("Walker");
		walker.gameObject.AddComponent<CharacterController>();
		walker.moveJoystick = Stick<SJoystick>(0);
		// Dropped from y 5, the walker settles with its centre 1 above the ground top, half the
		// controller's default height of 2. With no touch it does not move along z.
		walker.transform.position = new Vector3(0, 5, 0);
		Seconds(1);
		Assert.Equal(1, walker.transform.position.y, 0.001f);
		Assert.Equal(0, walker.transform.position.z);
		Input.touches = new[] { Finger(walker.moveJoystick, 0, 0, 0, TouchPhase.Began) };
		PlayerLoop.Run(1);
		// A full forward push for one second moves it 3.4 to 3.7 units along z while it stays at y
		// 1.
		Input.touches = new[] { Finger(walker.moveJoystick, 0, 1) };
		Seconds(1);
		Assert.Equal(1, walker.transform.position.y, 0.001f);
		Assert.InRange(walker.transform.position.z, 3.4f, 3.7f);
	}

	/// <summary>
	/// Builds a fresh scene. Land spans x -100..0 with its top at y 2, and water spans x 0..100
	/// with its top at y 0. The random area covers x -90..90 and z -40..40, and one frame runs so
	/// that StartRandom places the object.
	/// </summary>
	StartRandom Placed(bool onLand, bool onWater, float aboveGround, float minHeight = -1, bool move = false)
	{
		PlayerLoop.NewScene();
		GameScene.Box("Land", null, new Vector3(-50, -3, 0), new Vector3(100, 10, 100));
		GameScene.Box("Water", null, new Vector3(50, -5, 0), new Vector3(100, 10, 100), "water");
		var placed = Make<StartRandom>("Boat");
		placed.minLoc = new GameObject("Min").transform;
		placed.minLoc.position = new Vector3(-90, 0, -40);
		placed.maxLoc = new GameObject("Max").transform;
		placed.maxLoc.position = new Vector3(90, 0, 40);
		placed.checkPoints = new[] { -5f, 5 }.Select(x => new GameObject("Check").transform).ToArray();
		// Parenting comes first and local positions second, which puts the two check points 5
		// units either side of the object along x.
		placed.checkPoints[0].parent = placed.checkPoints[1].parent = placed.transform;
		placed.checkPoints[0].localPosition = new Vector3(-5, 0, 0);
		placed.checkPoints[1].localPosition = new Vector3(5, 0, 0);
		placed.rotateY = true;
		placed.onLand = onLand;
		placed.onWater = onWater;
		placed.aboveGround = aboveGround;
		placed.minHeight = minHeight;
		placed.maxHeight = 200;
		placed.move = move;
		// Equal minimum and maximum speeds fix the drift at 10 units per second.
		placed.minSpeed = placed.maxSpeed = 10;
		PlayerLoop.Run(1);
		return placed;
	}

	[Fact]
	public void RandomPlacementKeepsItsGroundAndHeightRulesAndDrifts()
	{
		// With aboveGround 1, a land placement sits at y 3 (top 2 plus 1) on the negative-x side.
		// A water placement sits at y 1 (top 0 plus 1) on the positive side.
		Vector3 onLand = Placed(true, false, 1).transform.position;
		Assert.True(onLand.x < 0);
		Assert.Equal(3, onLand.y);
		Vector3 onWater = Placed(false, true, 1).transform.position;
		Assert.True(onWater.x > 0);
		Assert.Equal(1, onWater.y);
		// With neither land nor water allowed, minHeight 100 and maxHeight 200 bound the height.
		// The object then drifts 10 units in one second, and its yaw matches atan2(x, z) of that
		// move.
		StartRandom flying = Placed(false, false, -1, 100, true);
		Assert.InRange(flying.transform.position.y, 100, 200);
		Vector3 start = flying.transform.position;
		Seconds(1);
		Vector3 moved = flying.transform.position - start;
		Assert.Equal(10, moved.magnitude, 0.01f);
		Assert.Equal(flying.transform.eulerAngles.y, Mathf.Repeat(Mathf.Rad2Deg * (float)System.Math.Atan2(moved.x, moved.z), 360), 0.01f);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Compares two vectors component by component, within 0.01.
		Assert.Equal(new[] { expected.x, expected.y, expected.z }, new[] { actual.x, actual.y, actual.z }, (a, b) => System.Math.Abs(a - b) < 0.01f);
	}

	[Fact]
	public void RainPropellerAndRunwayFollowThePlane()
	{
		Locks.device = Device.iPad;
		var plane = Make<PlaneMovement>("Plane");
		plane.gameObject.SetActive(false);
		var rain = Make<RainEffect>("Rain");
		rain.gameObject.AddComponent<ParticleEmitter>();
		rain.gameObject.AddComponent<ParticleSystem>();
		rain.gameObject.AddComponent<ParticleAnimator>().colorAnimation = new[] { new Color(1, 1, 1, 0.4f), new Color(1, 1, 1, 0.2f) };
		rain.planeMovement = plane;
		var prop = Make<RotateProp>("Prop");
		prop.planeMovement = plane;
		prop.z = 1;
		// With the plane inactive and at its starting speed, one frame gives rain velocity -20, a
		// rain offset of (0, 20, 10) and a first colour alpha of 0.8.
		PlayerLoop.Run(1);
		Assert.Equal(-20, rain.particleEmitter.localVelocity.z);
		Near(new Vector3(0, 20, 10), rain.transform.localPosition);
		Assert.Equal(0.8f, rain.GetComponent<ParticleAnimator>().colorAnimation[0].a, 0.001f);
		// The propeller angles imply 0.02-second frames: 1500 degrees per second gives 30 after
		// one frame, and at speed 6000 the next frame adds 3100 × 0.02 = 62.
		Assert.Equal(1500 * 0.02f, prop.transform.eulerAngles.z, 0.01f);
		// At speed 6000 the rain falls at -140, moves to (0, 70, 100), and the second colour alpha
		// becomes 0.2.
		plane.speed = 6000;
		PlayerLoop.Run(1);
		Assert.Equal(-140, rain.particleEmitter.localVelocity.z, 0.01f);
		Near(new Vector3(0, 70, 100), rain.transform.localPosition);
		Assert.Equal(0.2f, rain.GetComponent<ParticleAnimator>().colorAnimation[1].a, 0.001f);
		Assert.Equal(30 + 3100 * 0.02f, prop.transform.eulerAngles.z, 0.01f);

		Play();
		// With the plane at y 0 the runway stays at y 0. Lifting the plane to y 500 raises the
		// runway to y 1, with floatDistance 2.
		var runway = Make<RunwayZFightFix>("Runway");
		runway.floatDistance = 2;
		PlayerLoop.Run(1);
		Assert.Equal(0, runway.transform.position.y);
		scene.plane.transform.position = new Vector3(0, 500, 0);
		PlayerLoop.Run(1);
		Assert.Equal(1, runway.transform.position.y, 0.01f);
	}

	[Fact]
	public void ScreenEffectsScaleFaceTheCameraAndTurnTheView()
	{
		// A 2048 by 1536 screen against a 1024 by 768 design doubles every inset value, so (10,
		// 20, 100, 50) becomes (20, 40, 200, 100).
		Screen.width = 2048;
		Screen.height = 1536;
		var scaled = Make<GUIScaling>("Button");
		scaled.gameObject.AddComponent<GUITexture>().pixelInset = new Rect(10, 20, 100, 50);
		scaled.GameWindowResolition = new Vector2(1024, 768);
		var settings = Make<Settings>("Settings");
		settings.gameObject.SetActive(false);
		settings.cameras = new[] { Make<Camera>("Near"), Make<Camera>("Far") };
		settings.cameras[0].transform.eulerAngles = new Vector3(0, 30, 0);
		settings.cameras[1].transform.eulerAngles = new Vector3(0, 200, 0);
		// With the second camera inactive, the billboard ends at yaw 120, which is 90 beyond the
		// active camera's yaw of 30.
		settings.cameras[1].gameObject.SetActive(false);
		var billboard = Make<AutoFaceCamera>("Billboard");
		billboard.settings = settings;
		var look = Make<TouchLook>("Look");
		// Two moving touches, one on the right of the screen and one on the left. The look ends 2
		// and 4 degrees below zero, which reads as 358 and 356 once wrapped into 0..360.
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(1500, 300), deltaPosition = new Vector2(10, 5) }, new Touch { phase = TouchPhase.Moved, position = new Vector2(100, 300), deltaPosition = new Vector2(50, 50) } };
		PlayerLoop.Run(1);
		Rect inset = scaled.guiTexture.pixelInset;
		Assert.Equal(new[] { 20f, 40, 200, 100 }, new[] { inset.x, inset.y, inset.width, inset.height });
		Assert.Equal(120, billboard.transform.eulerAngles.y, 0.01f);
		Assert.Equal(358, look.transform.localEulerAngles.x, 0.01f);
		Assert.Equal(356, look.transform.localEulerAngles.y, 0.01f);
	}

	[Fact]
	public void IslandDistancesArePrintedInHundreds()
	{
		var islands = Make<ComputeDistances>("Islands");
		// Each shore is a child of an object named for its island: North at z 0 and South at z
		// 1049.
		islands.islands = new[] { ("North", 0f), ("South", 1049f) }.Select(p =>
		{
			var island = new GameObject("Shore");
			island.transform.parent = new GameObject(p.Item1).transform;
			island.transform.position = new Vector3(0, 0, p.Item2);
			return island;
		}).ToArray();
		PlayerLoop.Run(1);
		// The distance of 1049 units prints as 10, once in each direction, each on its own line.
		Assert.Equal("North to South = 10" + System.Environment.NewLine + "South to North = 10" + System.Environment.NewLine, log.ToString());
	}
}
