// Each test starts a new scene with a PlayerPrefs file of its own and the shared statics as a
// fresh start of the game leaves them; tests run one at a time, as the engine runs one scene.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	protected GameScene scene;

	protected EngineTest()
	{
		PlayerLoop.NewScene();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		Debug.output = log;
		UnityEngine.Random.InitState(1);
		Locks.device = Device.iPhone;
		Locks.store = Store.iOS;
		Locks.level = Level.Toddler;
		Locks.launchingOptionsFromPlaneSelect = false;
		Billing.AppStore.PayForTest(false);
		Application.requestedLevel = Application.openedURL = null;
		Application.loadedLevel = 0;
		AudioListener.volume = 1;
		Screen.width = 1024;
		Screen.height = 768;
	}

	// No script threw while the test ran or while its scene was torn down.
	public void Dispose()
	{
		PlayerLoop.NewScene();
		File.Delete(PlayerPrefs.path);
		Assert.DoesNotContain("Exception:", log.ToString());
	}

	protected Settings settings { get { return scene.settings; } }
	protected PlaneMovement plane { get { return scene.plane; } }

	protected static void Seconds(float seconds)
	{
		PlayerLoop.Run((int)Math.Round(seconds / Time.fixedDeltaTime));
	}

	protected static T Make<T>(string name = "Object") where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	// As the inspector wires a screen: each empty GameObject, UI widget or GUITexture field gets an
	// object of its own, and each GUITexture a HighlightButton.
	protected static T Wired<T>() where T : Component
	{
		T c = Make<T>(typeof(T).Name);
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Locks))
			{
				Component w = new GameObject(f.Name).AddComponent(f.FieldType);
				if (w is GUITexture) w.gameObject.AddComponent<HighlightButton>();
				f.SetValue(c, w);
			}
		}
		return c;
	}

	// The game scene after its first frame, with the HUD shown unless the start screen is asked for.
	protected void Play(bool startScreen = false)
	{
		if (!startScreen) PlayerPrefs.SetInt("showstartscreen", 0);
		scene = GameScene.Build(3);
		PlayerLoop.Run(1);
	}

	protected void Hold(float stickX, float stickY, TouchPhase phase = TouchPhase.Moved)
	{
		Input.touches = new[] { GameScene.On(scene.throttle, 0, phase == TouchPhase.Began ? 0 : 1, 0, phase), GameScene.On(scene.stick, stickX, stickY, 1, phase) };
	}

	// Full throttle down the runway, the stick pulled past take-off speed, until the given height.
	protected void TakeOff(float height)
	{
		Hold(0, 0, TouchPhase.Began);
		PlayerLoop.Run(1);
		for (int i = 0; i < 1000 && plane.transform.position.y < height; i++)
		{
			Hold(0, plane.speed >= plane.takeoffspeed ? -1 : 0);
			PlayerLoop.Run(1);
		}
		Hold(0, 0);
	}

	protected static void Release(Component button)
	{
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = button.GetComponent<GUITexture>().pixelInset.center } };
		PlayerLoop.Run(1);
		Input.touches = new Touch[0];
	}
}
