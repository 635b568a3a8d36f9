/*
 * Plays whole levels built by Scene.Level(n), which returns that level's Simulator, and follows
 * the static Simulator and GameManager state through opening, play, level end, boss levels, game
 * over and achievements. Scene.RunUntil advances time until its condition holds or the given
 * seconds run out and reports which happened, and Scene.DefeatAll reports whether the given number
 * of enemies were defeated. The helpers read the clips and audio sources of the MusicManager and
 * EffectManager found in the level. The achievement test takes the host's real network
 * reachability into account, so its expected values follow from it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
	static AudioClip Music(int i) { return Object.FindObjectsOfType<MusicManager>()[0].clips[i]; }
	static AudioSource MusicSource() { return Object.FindObjectsOfType<MusicManager>()[0].GetComponent<AudioSource>(); }
	static AudioSource Effects() { return Object.FindObjectsOfType<EffectManager>()[0].GetComponent<AudioSource>(); }

	[Fact]
	public void LevelFadesInPlaysAndGoesToTheNextLevel()
	{
		Simulator simulator = Scene.Level(1);
		Scene.Run(0.5f);
		Assert.Equal(Simulator.STATE_OPENING, Simulator.state);
		Assert.False(simulator.canvasGUI.active);
		// The opening still runs at 0.5 seconds and gives way to play within one more second; only
		// then is the GUI canvas shown and the fade object hidden.
		Assert.True(Scene.RunUntil(() => Simulator.state == Simulator.STATE_PLAYING, 1));
		Assert.True(simulator.canvasGUI.active);
		Assert.False(simulator.fade.gameObject.active);

		Assert.True(Scene.DefeatAll(20));
		Assert.True(Scene.RunUntil(() => Simulator.state == Simulator.STATE_NEXT_LEVEL, 10));
		// Once the level ends, the counted score equals desireScore, which is the number of
		// submarines defeated times the score per submarine, and it is also recorded as the best
		// score.
		Assert.Equal(Simulator.desireScore, GameManager.currentScore);
		Assert.Equal(Simulator.SUBMARINES_DEFEATED * Simulator.SCORE_SUBMARINE, GameManager.currentScore);
		Assert.Equal(GameManager.currentScore, CustomPlayGameServices.bestScore);
		Assert.Contains(Music(SoundsLibrary.LEVEL_COMPLETED), MusicSource().played);

		Assert.True(Scene.RunUntil(() => simulator.levelInfo.gameObject.active, 2));
		Assert.Equal("Level 2", simulator.levelInfo.guiText.text);
		Assert.True(Scene.RunUntil(() => GameManager.currentLevel == 2, 2));
		Scene.Run(Scene.FRAME);
		// One frame after the level number reaches 2, the old Simulator is destroyed, and level
		// 2's level limit is 8.
		Assert.False(simulator);
		Assert.Equal(8, Simulator.SUBMARINES_LEVEL_LIMIT);
	}

	[Fact]
	public void BackToMenuFadesThenLoadsTheMenu()
	{
		Simulator simulator = Scene.Level(1);
		string loaded = null;
		// The scene builder is replaced so that it only records the requested scene name instead
		// of loading a scene; the menu is requested between 0.5 and 1.5 seconds after the state
		// change.
		Host.sceneBuilder = name => loaded = name;
		Scene.Run(1.5f);
		Simulator.state = Simulator.STATE_BACK_TO_MENU;
		Scene.Run(0.5f);
		Assert.Null(loaded);
		Assert.True(Scene.RunUntil(() => loaded != null, 1));
		Assert.Equal(GameManager.SCENE_MENU, loaded);
	}

	[Fact]
	public void LevelEndsOnlyOnceTheScoreIsCounted()
	{
		Scene.Level(1);
		Scene.Run(1);
		Assert.True(Scene.DefeatAll(20));
		// Right after the last defeat the score is still counting up, and the level-completed
		// music does not start until the count reaches desireScore.
		Assert.True(GameManager.currentScore < Simulator.desireScore);
		Scene.Run(Scene.FRAME);
		Assert.Empty(MusicSource().played);
		Assert.True(Scene.RunUntil(() => MusicSource().played.Count == 1, 1));
		Assert.Equal(Simulator.desireScore, GameManager.currentScore);
	}

	[Fact]
	public void EveryFifthLevelSavesProgress()
	{
		Scene.Level(5);
		Assert.True(Scene.DefeatAll(40));
		Assert.True(Scene.RunUntil(() => Simulator.state != Simulator.STATE_PLAYING, 10));
		// On level 5 the state after play is STATE_SAVE_PROGRESS rather than STATE_NEXT_LEVEL.
		Assert.Equal(Simulator.STATE_SAVE_PROGRESS, Simulator.state);
	}

	[Fact]
	public void SpawningKeepsToTheScreenCapAndTheLevelCap()
	{
		Scene.Level(5);
		Scene.Run(30);
		// With nothing defeated over 30 seconds, the active count sits at the at-once limit or at
		// most two above it and equals the number generated; on level 1, generation stops within
		// two of the level limit even after 10 more seconds.
		Assert.InRange(Simulator.SUBMARINES_ACTIVES, Simulator.SUBMARINES_AT_ONCE_LIMIT, Simulator.SUBMARINES_AT_ONCE_LIMIT + 2);
		Assert.Equal(Simulator.SUBMARINES_ACTIVES, Simulator.SUBMARINES_GENERATED);

		Scene.Level(1);
		Assert.True(Scene.DefeatAll(20));
		int generated = Simulator.SUBMARINES_GENERATED;
		Scene.Run(10);
		Assert.InRange(generated, Simulator.SUBMARINES_LEVEL_LIMIT, Simulator.SUBMARINES_LEVEL_LIMIT + 2);
		Assert.Equal(generated, Simulator.SUBMARINES_GENERATED);
	}

	[Fact]
	public void SquadronsEnterFromBothSidesHeadingToTheMiddle()
	{
		Scene.Level(5);
		var sides = new System.Collections.Generic.HashSet<float>();
		float next = 0;
		// The condition always returns false, so this runs the full 40 seconds. For each squadron
		// at an x position not yet seen, it steps one extra frame and checks that the leader moved
		// closer to x = 0, and it calls HitNext every half second of game time.
		Scene.RunUntil(() =>
		{
			foreach (SquadronManager squadron in Object.FindObjectsOfType<SquadronManager>())
				if (squadron.squadronLeader != null && sides.Add(squadron.transform.position.x))
				{
					float x = squadron.squadronLeader.transform.position.x;
					Host.Step(Scene.FRAME);
					Assert.True(System.Math.Abs(squadron.squadronLeader.transform.position.x) < System.Math.Abs(x));
				}
			if (Time.time >= next) { LevelScene.HitNext(); next = Time.time + 0.5f; }
			return false;
		}, 40);
		// The recorded entry positions must be exactly the left and right creation x values, one
		// of each.
		Assert.Equal(new[] { Simulator.CREATION_LEFT, Simulator.CREATION_RIGHT }, sides.OrderBy(x => x));
	}

	[Fact]
	public void BossLevelOpensIntoBossInfoAndSpawnsItsBoss()
	{
		Scene.Level(10);
		Assert.True(Scene.RunUntil(() => Simulator.state == Simulator.STATE_BOSS_INFO, 1.2f));
		// The boss info state arrives within 1.2 seconds with music clip 0 looping; a second later
		// the single boss hangs under boss_1(Clone), and the level limit is 40 + 1.
		Assert.Equal(Music(0), MusicSource().clip);
		Assert.True(MusicSource().loop);
		Scene.Run(1);
		Submarine boss = Object.FindObjectsOfType<Submarine>().Single(s => s.isBoss);
		Assert.Equal("boss_1(Clone)", boss.transform.parent.name);
		Assert.Equal(40 + 1, Simulator.SUBMARINES_LEVEL_LIMIT);
		Scene.Run(Scene.FRAME);
		Assert.Equal(1, GraphicsInterface.bossHealth);
	}

	[Fact]
	public void TensDigitPicksTheBossAndMiniBossLevelsNeedFewerKills()
	{
		// The expected boss numbers are 3 for level 30, 5 for level 100 and 4 for level 140.
		Assert.Equal(3, Scene.Level(30).bossLevel);
		Assert.Equal(5, Scene.Level(100).bossLevel);
		Assert.Equal(4, Scene.Level(140).bossLevel);
		Scene.Level(41);
		// Level 41 allows 61 submarines, and within 1.6 seconds it shows only one squadron, named
		// boss_4(Clone), with no submarines generated yet; level 40 allows 60, and every squadron
		// it shows is boss_4(Clone).
		Assert.Equal(61, Simulator.SUBMARINES_LEVEL_LIMIT);
		Scene.Run(1.6f);
		Assert.Equal("boss_4(Clone)", Object.FindObjectsOfType<SquadronManager>().Single().name);
		Assert.Equal(0, Simulator.SUBMARINES_GENERATED);
		Scene.Level(40);
		Scene.Run(2.5f);
		Assert.Equal(60, Simulator.SUBMARINES_LEVEL_LIMIT);
		Assert.All(Object.FindObjectsOfType<SquadronManager>(), s => Assert.Equal("boss_4(Clone)", s.name));
	}

	[Fact]
	public void AchievementsArePolledWhileTheNetworkIsReachable()
	{
		Simulator simulator = Scene.Level(50);
		Scene.Run(4.2f);
		simulator.FinishLevel();
		Scene.Run(1);
		// Whether the lieutenant rank unlocks, whether its PlayerPrefs flag is 1 and whether the
		// achievement sound plays once all follow the host's reachability, and all three are 0 or
		// false when it is not reachable.
		bool reachable = Application.internetReachability != NetworkReachability.NotReachable;
		Assert.Equal(reachable, Achievement.UNL_LIEUTENANT);
		Assert.Equal(reachable ? 1 : 0, PlayerPrefs.GetInt("UNL_LIEUTENANT"));
		Assert.Equal(reachable ? 1 : 0, Effects().played.Count(c => c == Object.FindObjectsOfType<EffectManager>()[0].clips[SoundsLibrary.ACHIEVEMENT]));
	}

	[Fact]
	public void RanksUnlockWhileTheLiteEditionKeepsPlayAchievementsLocked()
	{
		Simulator simulator = Scene.Level(1);
		Scene.Run(1.5f);
		Simulator.SCORE_BONUS = 20;
		Simulator.NUCLEAR_DESTROYED = 3;
		Simulator.COUNTER_EFFECTIVE = 10;
		GameManager.currentLifes += 2;
		simulator.CheckAchievement();
		// With LITE_VERSION set, the play achievements stay locked even though their counters are
		// raised, and no sound plays.
		Assert.True(Config.LITE_VERSION);
		Assert.False(Achievement.UNL_GLORIOUS || Achievement.UNL_MR_ACCURACY_1 || Achievement.UNL_SHIELD || Achievement.UNL_COUNTER);
		Assert.Empty(Effects().played);

		GameManager.currentLevel = 100;
		Simulator.state = Simulator.STATE_NEXT_LEVEL;
		simulator.CheckAchievement();
		simulator.CheckAchievement();
		// At level 100 in STATE_NEXT_LEVEL the commander rank unlocks but the lieutenant rank does
		// not, and although CheckAchievement is called twice, the sound plays only once.
		Assert.True(Achievement.UNL_COMMANDER);
		Assert.False(Achievement.UNL_LIEUTENANT);
		Assert.Equal(1, PlayerPrefs.GetInt("UNL_COMMANDER"));
		Assert.Single(Effects().played);
	}

	[Fact]
	public void ShipDeathShowsGameOverThenRetries()
	{
		Simulator simulator = Scene.Level(1);
		Scene.Run(1.5f);
		simulator.ShipDeath();
		// ShipDeath shows game over at once and marks the ship dead; the state stays STATE_PLAYING
		// for 3.9 seconds and becomes STATE_RETRY, with game over hidden, by 4.1 seconds.
		Assert.True(GraphicsInterface.showGameOver);
		Assert.False(Simulator.SHIP_ALIVE);
		Scene.Run(3.9f);
		Assert.Equal(Simulator.STATE_PLAYING, Simulator.state);
		Scene.Run(0.2f);
		Assert.False(GraphicsInterface.showGameOver);
		Assert.Equal(Simulator.STATE_RETRY, Simulator.state);
	}
}
