// The game scene's jobs: setup, flight, fuel, stars, crash, landing, pause, cameras and gauges.
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class FlightTests : EngineTest
{
	/// <summary>
	/// Each row pairs an environment preference with the single light index expected to be lit and
	/// the name of the instantiated sky.
	/// </summary>
	[Theory]
	[InlineData("Day", 0, "DaySky(Clone)")]
	[InlineData("Sunset", 1, "DuskSky(Clone)")]
	[InlineData("Night", 2, "NightSky(Clone)")]
	public void TimeOfDaySetsLightFogAndSky(string environment, int light, string sky)
	{
		PlayerPrefs.SetString("optionenvironment", environment);
		Play();
		// Only the indices of enabled lights are kept, so exactly one must be lit; for example,
		// Sunset must leave just {1}.
		Assert.Equal(new[] { light }, Enumerable.Range(0, 3).Where(i => settings.lights[i].enabled));
		Assert.Equal(environment == "Night", RenderSettings.fog);
		Assert.Equal(sky, settings.currentSkybox.name);
		// The render settings must hold the very skybox instance the scene made, not just one with
		// the same name.
		Assert.Same(settings.currentSkybox, RenderSettings.skybox);
	}

	[Fact]
	public void SetupPutsThePlaneOnAStartingPointBehindTheStartScreenUntilItsButton()
	{
		Play(startScreen: true);
		Assert.True(plane.gameObject.activeSelf);
		// The plane must stand within half a unit of the StartingPoint child of one of Airport1 to
		// Airport7; the test does not fix which one.
		Assert.Contains(Enumerable.Range(1, 7), i => Vector3.Distance(GameObject.Find("Airport" + i).transform.Find("StartingPoint").position, plane.transform.position) < 0.5f);
		Assert.StartsWith("The treasure chest is on the ", settings.missionLabel.GetComponent<UILabel>().text);
		Assert.True(settings.startScreen.activeSelf);
		Assert.False(settings.inGameStuff.activeSelf || scene.throttle.gameObject.activeSelf || settings.gameStarted);
		// Turning the toggle off before OnPlay is what lets the second Play call below skip the
		// start screen and start at once.
		settings.showStartScreenToggle.value = false;
		settings.OnPlay();
		Assert.True(settings.gameStarted && settings.inGameStuff.activeSelf && scene.throttle.gameObject.activeSelf);
		Assert.False(settings.startScreen.activeSelf);
		Play(startScreen: true);
		Assert.True(settings.gameStarted && !settings.startScreen.activeSelf);
	}

	[Fact]
	public void ThrottleAndStickFlyThePlane()
	{
		Play();
		Vector3 start = plane.transform.position;
		// The first touch uses the Began phase so the controls see a fresh press before the held
		// frames that follow.
		Hold(0, 0, TouchPhase.Began);
		Seconds(0.02f);
		Hold(0, 0);
		Seconds(1);
		// After a second at full hold, the plane is still on the ground but is past speed 500 and
		// more than 5 units further along z.
		Assert.True(plane.grounded && plane.speed > 500);
		Assert.True(plane.transform.position.z - start.z > 5);
		TakeOff(40);
		Assert.False(plane.grounded);
		Assert.True(plane.speed >= plane.takeoffspeed);
		Hold(1, 0);
		Seconds(2);
		// Holding the stick at (1, 0) for two seconds should roll the plane so its z angle sits
		// between 300 and 350 degrees, a 10 to 60 degree bank the negative way, and turn the
		// heading held in rotationy by 10 to 90.
		Assert.InRange(plane.transform.eulerAngles.z, 300, 350);
		Assert.InRange(plane.rotationy, 10, 90);
		// The scene is rebuilt after the difficulty preference changes, so the new build reads the
		// hard setting.
		PlayerPrefs.SetString("optiondifficulty", "hard");
		scene = GameScene.Build(3);
		plane.vtol = true;
		TakeOff(40);
		// A Moved touch at the bottom of the throttle (-1) with vtol on should slow the plane
		// below 100 while it stays airborne.
		Input.touches = new[] { GameScene.On(scene.throttle, 0, -1, 0, TouchPhase.Moved) };
		Seconds(3);
		Assert.False(plane.grounded);
		Assert.True(plane.speed < 100);
	}

	[Fact]
	public void TouchScreenTiltAndReversedStickSteer()
	{
		PlayerPrefs.SetString("optionjoystick", "Touch Screen");
		Play();
		Assert.False(scene.throttle.gameObject.activeSelf || scene.stick.gameObject.activeSelf);
		// A single touch at (768, 192) is expected to give 0.4 on both axes and full throttle.
		Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(768, 192) } };
		Assert.Equal(0.4f, plane.getHorizontalAxis(), 0.001f);
		Assert.Equal(0.4f, plane.getVerticalAxis(), 0.001f);
		Assert.Equal(1, plane.getThrottle());
		// With no touches, the vertical axis drops to 0 and the throttle to -1, while the
		// horizontal axis keeps its last value of 0.4.
		Input.touches = new Touch[0];
		Assert.Equal(0.4f, plane.getHorizontalAxis(), 0.001f);
		Assert.Equal(0, plane.getVerticalAxis());
		Assert.Equal(-1, plane.getThrottle());
		settings.touchscreen = false;
		settings.accelerometer = true;
		// An accelerometer y of -0.77 is expected to give -0.1 × 3.2 × 0.8 = -0.256 on the
		// vertical axis.
		Input.acceleration = new Vector3(0, -0.77f, 0);
		Assert.Equal(-0.1f * 3.2f * 0.8f, plane.getVerticalAxis(), 0.001f);
		settings.accelerometer = false;
		settings.joystickReversed = true;
		// The reversed stick gives nothing while its object is inactive; once active, a stick y of
		// 0.5 gives -0.3 × 0.8 = -0.24.
		scene.stick.position = new Vector2(0, 0.5f);
		Assert.Equal(0, plane.getVerticalAxis());
		scene.stick.gameObject.SetActive(true);
		Assert.Equal(-0.3f * 0.8f, plane.getVerticalAxis(), 0.001f);
	}

	[Fact]
	public void FuelDrainsWarnsAndRunsOutIntoAGlide()
	{
		Play();
		TakeOff(30);
		// The engine sound plays at full volume while flying.
		Assert.Equal(1, plane.GetComponent<AudioSource>().volume);
		// A drain rate of 0.5 makes the fuel run down in few frames; the loops then run one frame
		// at a time until each threshold is crossed.
		settings.gasDecreaseRate = 0.5f;
		Hold(0, 0);
		while (settings.gas > 0.2f) PlayerLoop.Run(1);
		Assert.Equal(settings.gasBarWarningColor, settings.gasBar.color);
		// At 0.2 fuel the bar turns the warning colour and the slider follows the fuel within
		// 0.011; below 0.03 it turns the error colour.
		Assert.Equal(0.2f, settings.gasSlider.value, 0.011f);
		while (settings.gas > 0.03f) PlayerLoop.Run(1);
		Assert.Equal(settings.gasBarErrorColor, settings.gasBar.color);
		while (settings.gas > 0) PlayerLoop.Run(1);
		Assert.Equal(0, settings.gasSlider.value);
		// Empty fuel does not start the glide at once; gliding with the engine off is only
		// expected within the next four seconds.
		Assert.False(plane.gliding);
		Seconds(4);
		Assert.True(plane.gliding && plane.engineOff);
	}

	/// <summary>
	/// Places a 10 × 10 × 10 box with the given tag `distance` units ahead of the plane and 2 units
	/// up, and returns its collider as a target or obstacle.
	/// </summary>
	Collider Ahead(string tag, float distance)
	{
		Transform t = plane.transform;
		return GameScene.Box(tag, null, t.position + t.TransformDirection(Vector3.forward) * distance + Vector3.up * 2, new Vector3(10, 10, 10), tag, 0, true);
	}

	/// <summary>
	/// Presses at (0, 0) once with Began, then re-holds every frame until `done` is true; the
	/// 500-frame cap ends the loop even if the condition never comes, so the asserts that follow
	/// fail instead of hanging.
	/// </summary>
	void RollUntil(System.Func<bool> done)
	{
		Hold(0, 0, TouchPhase.Began);
		for (int i = 0; i < 500 && !done(); i++)
		{
			PlayerLoop.Run(1);
			Hold(0, 0);
		}
	}

	[Fact]
	public void StarsAreCountedAndTwinkleTowardThePlane()
	{
		Play();
		Collider star = Ahead("star", 20), bigStar = Ahead("bigstar", 60);
		Vector3 starPlace = star.transform.position;
		// The collider tests false once its object is destroyed, so the loop runs until the star
		// has been picked up.
		RollUntil(() => !star);
		Assert.Equal(1, settings.starsCollected);
		Assert.Equal("1", settings.starsLabel.text);
		Assert.Equal(1, settings.starsLabel.GetComponent<UITweener>().plays);
		// After the first star, the Twinkles pool holds exactly one twinkle, and it starts near
		// the place where the star was.
		Transform twinkle = PoolManager.Pools["Twinkles"].transform.Cast<Transform>().Single();
		Assert.True(twinkle.gameObject.activeInHierarchy);
		Assert.Same(plane, twinkle.GetComponent<Magnetized>().planeMovement);
		Assert.True(Vector3.Distance(twinkle.position, starPlace) < 5);
		Seconds(0.6f);
		// Within 0.6 seconds, the twinkle is pulled to within half a unit of the plane's star hit
		// point.
		Assert.True(Vector3.Distance(twinkle.position, plane.GetStarHitLocation()) < 0.5f);
		RollUntil(() => !bigStar);
		// A big star is counted on its own counter, but the shared label still goes from 1 to 2,
		// and each pickup plays one twinkle sound.
		Assert.Equal(1, settings.bigStarsCollected);
		Assert.Equal("2", settings.starsLabel.text);
		Assert.Equal(2, PoolManager.Pools["Twinkles"].transform.Cast<Transform>().Count());
		Assert.Equal(new[] { scene.twinkleClip, scene.twinkleClip }, plane.twinkler.oneShots);
		settings.AutoLand();
		// The stored stars end at 7: the two pickups plus the five the test adds for the auto
		// landing.
		Assert.Equal(2 + 5, PlayerPrefs.GetInt("stars"));
	}

	[Fact]
	public void TheTreasureIsTakenIntoTheBlueTwinkle()
	{
		Play();
		// Exactly one blue star is active; it is the treasure, and it is moved 30 units ahead of
		// the plane.
		GameObject treasure = settings.blueStars.Single(b => b.activeSelf);
		Transform t = plane.transform;
		treasure.transform.position = t.position + t.TransformDirection(Vector3.forward) * 30;
		RollUntil(() => settings.blueStarsCollected > 0);
		plane.Stop();
		GameObject blue = GameObject.Find("TwinkleBlue");
		Assert.Same(blue.transform, treasure.transform.parent);
		Assert.True(blue.activeSelf);
		Assert.Same(plane, blue.GetComponent<Magnetized>().planeMovement);
		// One sound plays at the pickup and three have played by 0.6 seconds.
		Assert.Single(plane.twinkler.oneShots);
		Seconds(0.6f);
		Assert.Equal(3, plane.twinkler.oneShots.Count);
		Assert.Equal(1, settings.blueStarsCollected);
		// Every message sent during the pickup must have found a handler.
		Assert.DoesNotContain("no receiver", log.ToString());
		Assert.True(Vector3.Distance(blue.transform.position, plane.GetStarHitLocation()) < 1);
		settings.AutoLand();
		// The treasure counts 10 toward the total points, and the auto landing brings it to 15.
		Assert.Equal(10 + 5, settings.totalPoints);
	}

	[Fact]
	public void ACrashExplodesSwitchesCameraAndShowsTotals()
	{
		Play();
		// At y 0.13 the plane stands on the ground, and the untagged box ahead is an obstacle that
		// crashes it.
		plane.transform.position = new Vector3(0, 0.13f, 0);
		Ahead("Untagged", 20);
		RollUntil(() => settings.crashed);
		Assert.False(plane.gameObject.activeSelf);
		// After a crash the plane is hidden and camera 1 replaces camera 0.
		Assert.True(settings.cameras[1].gameObject.activeSelf && !settings.cameras[0].gameObject.activeSelf);
		Assert.Equal(2, GameObject.Find("Explosion(Clone)").transform.position.y, 0.01f);
		// "New Game Object" is the default name of a GameObject made without a name; here it is
		// the one that plays the explosion clip.
		Assert.Same(settings.explosionAudioClip, GameObject.Find("New Game Object").GetComponent<AudioSource>().clip);
		// The totals must appear between 5.5 and 6.5 seconds after the crash.
		Seconds(5.5f);
		Assert.False(settings.totalsShown);
		Seconds(1);
		Assert.True(settings.totalsShown && settings.totalsScreen.activeSelf);
	}

	[Fact]
	public void EasyModeNeverCrashesAndEndsWhenTheFuelIsGone()
	{
		PlayerPrefs.SetInt("optioneasymode", 1);
		Play();
		plane.transform.position = new Vector3(0, 0.13f, 0);
		Collider rock = Ahead("Untagged", 20);
		// In easy mode the plane rolls through the box and reaches 10 units past it without
		// crashing.
		RollUntil(() => plane.transform.position.z > rock.transform.position.z + 10);
		Assert.False(settings.crashed || plane.crashed);
		// Empty fuel ends an easy game on the very next frame, and a pause after that leaves time
		// running at scale 1.
		settings.gas = 0;
		PlayerLoop.Run(1);
		Assert.True(settings.outOfFuel && settings.totalsShown && !plane.gameObject.activeSelf);
		scene.pause.OnPause();
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ACrashIntoTheSeaSplashesAndFreeFlightReloads()
	{
		PlayerPrefs.SetInt("optionfreeflight", 1);
		Play();
		// Half a unit above the water counts as a sea crash on the first frame; the splash appears
		// at y 1.5.
		plane.transform.position = scene.water.transform.position + new Vector3(0, 0.5f, 0);
		Application.loadedLevel = 2;
		PlayerLoop.Run(1);
		Assert.True(settings.crashed);
		Assert.Equal(1.5f, GameObject.Find("Splash(Clone)").transform.position.y, 0.01f);
		// Free flight asks to reload level "2" between 11.5 and 12.5 seconds after the crash, and
		// never shows the totals screen.
		Seconds(11.5f);
		Assert.Null(Application.requestedLevel);
		Seconds(1);
		Assert.Equal("2", Application.requestedLevel);
		Assert.False(settings.totalsScreen.activeSelf);
	}

	// A plane that has flown and stands still on the ground for more than 3.3 seconds has landed.
	int LandingPoints(bool easy, Vector3? somewhere)
	{
		PlayerPrefs.SetInt("optioneasymode", easy ? 1 : 0);
		PlayerPrefs.SetInt("stars", 100);
		Play();
		// Each case gets a distinct point value, so the returned bonus shows which rule chose it.
		settings.easyRunwayLandingPoints = 11;
		settings.hardRunwayLandingPoints = 12;
		settings.hardGrassLandingPoints = 14;
		// A null position keeps the plane on its runway starting point; the origin at y 0.13
		// counts as grass.
		if (somewhere.HasValue) plane.transform.position = somewhere.Value;
		plane.flightTime = 21;
		plane.exitedRunway = true;
		Seconds(3.2f);
		Assert.False(settings.totalsShown);
		Seconds(0.2f);
		Assert.True(settings.totalsShown && !plane.gameObject.activeSelf);
		// The bonus is added to the 100 stored stars.
		Assert.Equal(100 + settings.landingBonus, PlayerPrefs.GetInt("stars"));
		return settings.landingBonus;
	}

	[Fact]
	public void LandingsScoreByPlaceAndMode()
	{
		// Hard mode on the runway gives 12, easy mode on the runway 11, and hard mode on grass 14.
		Assert.Equal(12, LandingPoints(false, null));
		Assert.Equal(11, LandingPoints(true, null));
		Assert.Equal(14, LandingPoints(false, new Vector3(0, 0.13f, 0)));
	}

	[Fact]
	public void PauseStopsTimeAndSoundUntilResumed()
	{
		Play();
		scene.pause.OnPause();
		// Pausing stops time and mutes sound, so a held throttle leaves the speed at 0.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.True(scene.pause.buttonMainMenu.activeSelf && scene.pause.buttonBackToGame.activeSelf);
		Hold(0, 0, TouchPhase.Began);
		Seconds(1);
		Assert.Equal(0, plane.speed);
		// An application resume while the game is paused keeps the sound muted; only OnResume
		// brings it back.
		scene.pause.OnApplicationPause(false);
		Assert.Equal(0, AudioListener.volume);
		scene.pause.OnResume();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(scene.pause.buttonMainMenu.activeSelf);
		// The application going to the background turns the pause on; leaving for the main menu
		// restores a time scale of 1.
		scene.pause.OnApplicationPause(true);
		Assert.True(scene.pause.pauseIsActive);
		scene.pause.OnMainMenu();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("MainMenu", Application.requestedLevel);
	}

	[Fact]
	public void TheCameraButtonCyclesTheCameras()
	{
		Play();
		Assert.True(settings.cameras[0].gameObject.activeSelf);
		// Each release moves to the next camera, wrapping from 2 back to 0.
		foreach (int expected in new[] { 1, 2, 0, 1, 2, 0 })
		{
			Release(scene.cameraButton);
			Assert.Equal(new[] { expected }, Enumerable.Range(0, 3).Where(i => settings.cameras[i].gameObject.activeSelf));
		}
	}

	/// <summary>
	/// Returns the horizontal length of a vector with its height ignored.
	/// </summary>
	static float Flat(Vector3 v)
	{
		return new Vector3(v.x, 0, v.z).magnitude;
	}

	[Fact]
	public void TheFollowCameraStandsBehindThePlane()
	{
		Play();
		var follow = settings.planeFollow.GetComponent<SmoothFollow>();
		Assert.Same(plane.transform, follow.target);
		Assert.Equal(30, follow.distance);
		// The follow camera starts exactly 30 horizontal units behind the plane.
		Assert.Equal(30, Flat(plane.transform.position - follow.transform.position), 0.01f);
		float gap = plane.transform.position.y + 8 - follow.transform.position.y;
		Seconds(1);
		// Measured against a point 8 units above the plane, within one second the camera closes 50
		// to 90 percent of the height gap.
		Assert.InRange(plane.transform.position.y + 8 - follow.transform.position.y, gap * 0.1f, gap * 0.5f);
	}

	[Fact]
	public void GaugesFollowThePlane()
	{
		PlayerPrefs.SetString("optionenvironment", "Night");
		Play();
		// At night, the distance text is white.
		Assert.Equal(Color.white, scene.distance.guiText.material.color);
		Transform controls = scene.controls.transform;
		float Needle(string name) { return controls.Find(name).localEulerAngles.z; }
		Assert.Equal(180, Needle("Airspeed"), 0.01f);
		TakeOff(60);
		Hold(1, 0);
		Seconds(1);
		// The airspeed needle reads 180 - speed / 6200 × 365, wrapped into 0 to 360; for example,
		// speed 3100 gives -2.5, which shows as 357.5.
		Assert.Equal(Mathf.Repeat(180 - plane.speed / 6200 * 365, 360), Needle("Airspeed"), 0.1f);
		Assert.Equal(Mathf.Repeat(180 - plane.positiony * 0.2f, 360), Needle("Altitude"), 0.1f);
		Assert.Equal(Mathf.Repeat(180 - plane.rotationy, 360), Needle("Direction"), 0.1f);
		Vector3 finish = GameObject.Find("Airport3FinishPoint").transform.position, p = plane.transform.position;
		// The readout shows whole hundreds of horizontal distance to the finish; this expects one
		// leading zero now, while 12345 units away (the 100 of height does not count) shows "123"
		// with none.
		int hundreds = (int)(Flat(finish - p) * 0.01f);
		Assert.Equal("DISTANCE: 0" + hundreds, scene.distance.guiText.text);
		plane.transform.position = finish + new Vector3(0, 100, 12345);
		PlayerLoop.Run(1);
		Assert.Equal("DISTANCE: 123", scene.distance.guiText.text);
		// When tooClose is set, the readout shows dashes instead of a number.
		scene.distance.tooClose = true;
		PlayerLoop.Run(1);
		Assert.Equal("DISTANCE: ---", scene.distance.guiText.text);
	}
}
