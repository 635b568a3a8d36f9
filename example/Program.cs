// The start: plays Unity's part for a level, frame by frame, and prints what happens.
// Arguments: the level to start at (default 1) and the seconds to run (default 60).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

const float STEP = 1 / 30f;
int level = args.Length > 0 ? int.Parse(args[0]) : 1;
float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 60;
float elapsed = 0, nextHit = 0, levelStart = 0;
int lastState = -1, lastScore = -1;
var seen = new HashSet<Object>();

void Say(string text) { Console.WriteLine("[" + elapsed.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "s] " + text); }

void Load(string scene)
{
	Say("scene " + scene + ", level " + GameManager.currentLevel);
	if (scene == GameManager.SCENE_LEVEL) LevelScene.Build();
	nextHit = levelStart = Time.time;
}

GameManager.Initialize();
GameManager.currentLevel = level;
Host.sceneBuilder = Load;
Load(GameManager.SCENE_LEVEL);

for (; elapsed < seconds; elapsed += STEP)
{
	// The player holds a touch on the gun's trigger from 3 s to 4 s of each level.
	float levelTime = Time.time - levelStart;
	if (levelTime >= 3 && levelTime < 4)
		Input.touches = new[] { new Touch { phase = levelTime < 3 + STEP ? TouchPhase.Began : TouchPhase.Stationary, position = new Vector2(0, 12) } };
	Host.Step(STEP);

	if (Simulator.state != lastState)
	{
		lastState = Simulator.state;
		foreach (var field in typeof(Simulator).GetFields())
			if (field.Name.StartsWith("STATE_") && (int)field.GetValue(null) == lastState) Say("state " + field.Name.Substring(6));
	}
	foreach (SquadronManager squadron in Object.FindObjectsOfType<SquadronManager>())
		if (seen.Add(squadron))
			Say("squadron " + squadron.name + " from the " + (squadron.transform.position.x < 0 ? "left" : "right") + ", " + squadron.planes.Length + " submarine(s), heading "
				+ (squadron.planes[0].transform.localEulerAngles.y > 90 ? "left" : "right"));
	foreach (Projectile projectile in Object.FindObjectsOfType<Projectile>())
		if (seen.Add(projectile)) Say("shot fired");
	if (GameManager.currentScore != lastScore && GameManager.currentScore == Simulator.desireScore)
		Say("score " + (lastScore = GameManager.currentScore));

	// A hit every half second, standing in for the player's weapons.
	if (Time.time >= nextHit)
	{
		nextHit = Time.time + 0.5f;
		Submarine submarine = LevelScene.HitNext();
		if (submarine != null)
			Say((submarine.IsAlive() ? "hit " : "kill ") + submarine.transform.parent.name + (submarine.isBoss ? " (boss, health " + GraphicsInterface.bossHealth.ToString("0.0", CultureInfo.InvariantCulture) + ")" : ""));
	}
}
