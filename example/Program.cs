// The start: does the host's part for the game scene. It builds the scene, then runs the player loop
// with made touches (throttle up, take off, climb, turn) until the game ends the flight.
using System;
using System.IO;
using UnityEngine;

string folder = AppContext.BaseDirectory;
PlayerPrefs.path = Path.Combine(folder, "PlayerPrefs.txt");
Debug.output = new StreamWriter(Path.Combine(folder, "player.log")) { AutoFlush = true };
UnityEngine.Random.InitState(3);

GameScene scene = GameScene.Build(3);
Settings settings = scene.settings;
// The first frame starts the scene on the start screen; its button starts the game.
PlayerLoop.Run(1);
Console.WriteLine("Start screen {0}; its button is pressed", settings.startScreen.activeSelf ? "shown" : "skipped");
settings.OnPlay();
settings.gasDecreaseRate = 0.04f;
PlaneMovement plane = scene.plane;
float stickX = 0, stickY = 0, turnUntil = 0;
for (int frame = 0; frame < 10000 && !settings.totalsShown; frame++)
{
	float height = plane.transform.position.y;
	// Pull up past take-off speed, level off above 120, then bank right for four seconds.
	if (plane.speed >= plane.takeoffspeed && height < 120) stickY = -1;
	else if (height >= 120 && turnUntil == 0) { stickY = 0; stickX = 1; turnUntil = Time.time + 4; }
	else if (Time.time > turnUntil) stickX = 0;
	// Both fingers come down on the sticks' centres, then the throttle is pushed to the top.
	Input.touches = frame == 0
		? new[] { GameScene.On(scene.throttle, 0, 0, 0, TouchPhase.Began), GameScene.On(scene.stick, 0, 0, 1, TouchPhase.Began) }
		: new[] { GameScene.On(scene.throttle, 0, 1, 0, TouchPhase.Moved), GameScene.On(scene.stick, stickX, stickY, 1, TouchPhase.Moved) };
	PlayerLoop.Run(1);
	if (frame % 50 == 0)
	{
		Transform gauges = scene.controls.transform;
		Console.WriteLine("t {0,5:F1}s  speed {1,6:F0}  height {2,6:F1}  heading {3,5:F1}  needles {4,3:F0} {5,3:F0} {6,3:F0}  fuel {7:F2}  stars {8,1}  camera {9}  {10}",
			Time.time, plane.speed, height, plane.transform.eulerAngles.y, gauges.Find("Airspeed").localEulerAngles.z,
			gauges.Find("Altitude").localEulerAngles.z, gauges.Find("Direction").localEulerAngles.z, settings.gas,
			settings.starsLabel.text, settings.cameras[settings.cameraIndex].name, scene.distance.guiText.text);
	}
}
Console.WriteLine("Flight over: {0}", settings.crashed ? "crashed" : settings.outOfFuel || settings.gas == 0 ? "out of fuel, landed" : "landed");
Console.WriteLine("Stars {0}, treasure {1}, landing {2}: total {3}; stored stars {4}",
	settings.starPoints, settings.missionBonus, settings.landingBonus, settings.totalPoints, PlayerPrefs.GetInt("stars"));
