using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on an empty scene and a new game, and runs the frame loop. A level is loaded and has run its first frame.</summary>
static class Scene
{
	public const float FRAME = 1 / 30f;

	public static void Empty()
	{
		Host.Reset();
		UnityEngine.Random.InitState(7);
		PlayerPrefs.DeleteAll();
		foreach (var flag in typeof(Achievement).GetFields()) flag.SetValue(null, false);
		GameManager.Initialize();
		GameManager.currentLevel = 1;
		GameManager.currentScore = 0;
		GameManager.currentLifes = GameManager.INITIAL_LIFES;
		CustomPlayGameServices.bestScore = 0;
		GraphicsInterface.showGameOver = false;
		Simulator.state = Simulator.STATE_OPENING;
		Screen.width = 800;
		Screen.height = 480;
	}

	public static Simulator Level(int level)
	{
		Empty();
		GameManager.currentLevel = level;
		Host.sceneBuilder = name => LevelScene.Build();
		Simulator simulator = LevelScene.Build();
		Host.Step(FRAME);
		return simulator;
	}

	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += FRAME) Host.Step(FRAME);
	}

	/// <summary>Steps frames until the condition holds; false if it never did within the seconds.</summary>
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += FRAME)
		{
			if (condition()) return true;
			Host.Step(FRAME);
		}
		return condition();
	}

	/// <summary>Plays the level as the start does: a hit every half second until all are defeated.</summary>
	public static bool DefeatAll(float seconds)
	{
		float next = Time.time;
		return RunUntil(() =>
		{
			if (Time.time >= next) { LevelScene.HitNext(); next = Time.time + 0.5f; }
			return Simulator.SUBMARINES_DEFEATED == Simulator.SUBMARINES_LEVEL_LIMIT;
		}, seconds);
	}

	public static T New<T>(string name = "object") where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	public static void Touch(TouchPhase phase, float x, float y)
	{
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
	}
}
