using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SubmarineTests
{
	/// <summary>A squadron of the level scene, spawned into a level at play as the Simulator spawns one, heading
	/// right. Its tricks are left to the level test: here it does not think.</summary>
	static SquadronManager Spawn(System.Func<Simulator, GameObject> pick, float x = -25)
	{
		// Scene.Level loads level 1 and runs its first frame; pick takes the prefab from that
		// level's simulator, and one second of play passes before the squadron is placed.
		GameObject prefab = pick(Scene.Level(1));
		Scene.Run(1);
		// Instantiate returns an Object, so it is cast to GameObject before the SquadronManager is
		// fetched; the squadron starts at height 2.
		var squadron = (SquadronManager)((GameObject)Object.Instantiate(prefab, new Vector3(x, 2, 0), Quaternion.identity)).GetComponent(typeof(SquadronManager));
		squadron.SquadronDirection(GameManager.DIRECTION_RIGHT);
		squadron.SetLeader(GameManager.DIRECTION_RIGHT);
		// Adds its crafts to the active count, as a spawn by the level does.
		Simulator.SUBMARINES_ACTIVES += squadron.planes.Length;
		Scene.Run(Scene.FRAME);
		// After one frame, any methods the squadron scheduled with Invoke are cancelled.
		squadron.CancelInvoke();
		return squadron;
	}

	/// <summary>
	/// Instantiated objects carry the "(Clone)" suffix, and each GameObject has one Transform, so
	/// this counts the live copies of one prefab.
	/// </summary>
	static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)"); }

	[Fact]
	public void SubmarineIsHitKilledSinksAndIsDestroyedAtTheSurface()
	{
		Submarine submarine = Spawn(level => level.submarine_0).planes[0];
		float x = submarine.transform.position.x;
		Scene.Run(1);
		// After one second x has moved by currentSpeed, so the speed is in units per second; the
		// comparison allows two decimals.
		Assert.Equal(x + submarine.currentSpeed, submarine.transform.position.x, 2);

		submarine.ReceivingImpact(x);
		Assert.True(submarine.IsAlive());
		// The first hit leaves it alive with one child object.
		Assert.Equal(1, submarine.transform.childCount);
		int score = Simulator.desireScore;
		submarine.ReceivingImpact(x);
		Assert.False(submarine.IsAlive());
		// The second hit kills: SCORE_SUBMARINE is added, one defeat is counted and one explosion
		// appears.
		Assert.Equal(score + Simulator.SCORE_SUBMARINE, Simulator.desireScore);
		Assert.Equal(1, Simulator.SUBMARINES_DEFEATED);
		Assert.Equal(1, Count("explosion"));

		float y = submarine.transform.position.y;
		Scene.Run(1);
		Assert.True(submarine.transform.position.y < y - 1);
		// Destroyed objects compare equal to null, so this waits up to 10 s for the sunk hull to
		// be removed.
		Assert.True(Scene.RunUntil(() => submarine == null, 10));
		Assert.Equal(1, Count("splash"));
		EffectManager effects = Object.FindObjectsOfType<EffectManager>()[0];
		Assert.Contains(effects.clips[SoundsLibrary.EXPLOSION_WATER_SURFACE], effects.GetComponent<AudioSource>().played);
	}

	[Fact]
	public void SubmarineTurnsBackAtTheBounds()
	{
		Submarine submarine = Spawn(level => level.submarine_0, Simulator.BOUND_RIGHT + 1).planes[0];
		Scene.Run(Scene.FRAME * 2);
		Assert.Equal(GameManager.DIRECTION_LEFT, submarine.currentDirection);
		// Turning left sets the y rotation to 180 degrees.
		Assert.Equal(180, submarine.transform.localEulerAngles.y, 3);
		float x = submarine.transform.position.x;
		Scene.Run(0.5f);
		Assert.True(submarine.transform.position.x < x);
	}

	[Fact]
	public void SmokeOnTheFirstHitAndOnMultiplesOfThreeAndBossHitsScore()
	{
		Submarine boss = Spawn(level => level.boss_1).planes[0];
		// With SCORE_BONUS at 2, an ordinary hit scores SCORE_BOSS * 2 and the killing tenth hit
		// scores 4 * SCORE_BOSS; health is 0.9 after one hit and 0 after the tenth.
		Simulator.SCORE_BONUS = 2;
		int score = Simulator.desireScore;
		boss.ReceivingImpact(0);
		Assert.Equal(score + Simulator.SCORE_BOSS * 2, Simulator.desireScore);
		Assert.Equal(0.9f, GraphicsInterface.bossHealth, 4);
		for (int i = 0; i < 8; i++) boss.ReceivingImpact(0);
		Assert.Equal(3, boss.transform.childCount);
		score = Simulator.desireScore;
		boss.ReceivingImpact(0);
		Assert.False(boss.IsAlive());
		Assert.Equal(score + 4 * Simulator.SCORE_BOSS, Simulator.desireScore);
		Assert.Equal(0, GraphicsInterface.bossHealth);
	}

	[Fact]
	public void BigBombHitsEverySubmarineForOneFrame()
	{
		SquadronManager squadron = Spawn(level => level.submarine_1);
		// Three frames are enough for the flag to clear, and each craft ends with exactly one
		// child.
		Simulator.bigBomb = Simulator.bigBombFirst = true;
		Scene.Run(Scene.FRAME * 3);
		Assert.False(Simulator.bigBomb);
		Assert.All(squadron.planes, p => Assert.Equal(1, p.transform.childCount));
	}

	[Fact]
	public void SubmarineDivesThenClimbsBackLevel()
	{
		Submarine submarine = Spawn(level => level.submarine_0).planes[0];
		float y = submarine.transform.position.y;
		submarine.LaunchGoUpDown();
		Assert.True(submarine.IsGoingDown());
		Assert.True(Scene.RunUntil(() => !submarine.IsGoingDown() && Math.GetAngleToPosAndNeg(submarine.transform.eulerAngles.z) == 0, 10));
		Assert.True(submarine.transform.position.y < y);
		submarine.LaunchGoUpDown();
		Scene.Run(1);
		// A second launch climbs, with the nose tilted up between 5 and 30 degrees after a second.
		Assert.InRange(submarine.transform.eulerAngles.z, 5, 30);

		// GoDown climbs back after 10 s and levels the hull 3 s later, here from a dive's tilt of -25 degrees.
		Scene.Run(5);
		submarine.GoDown();
		Scene.Run(12.5f);
		submarine.transform.localEulerAngles = new Vector3(0, submarine.transform.localEulerAngles.y, -25);
		Assert.True(Scene.RunUntil(() => submarine.transform.localEulerAngles.x == 0 && submarine.transform.localEulerAngles.z == 0, 1));
	}

	[Fact]
	public void SquadronDoesHorizontalAndVerticalLoopsAndDivesInALevel()
	{
		Scene.Level(2);
		bool horizontal = false, vertical = false, dive = false;
		// Watches every submarine for up to 120 s of level 2; a z angle between 60 and 300 degrees
		// counts as a vertical loop, since level flight stays near 0 or 360.
		Scene.RunUntil(() =>
		{
			foreach (Submarine s in Object.FindObjectsOfType<Submarine>())
			{
				horizontal |= s.IsOnHLooping();
				dive |= s.IsGoingDown();
				vertical |= s.transform.eulerAngles.z > 60 && s.transform.eulerAngles.z < 300;
			}
			return horizontal && vertical && dive;
		}, 120);
		Assert.True(horizontal);
		Assert.True(vertical);
		Assert.True(dive);
	}

	[Fact]
	public void SquadronLeadsAndFallsOnlyWithItsLastCraftLeavingThePowerUp()
	{
		// Spawned at x 25 and turned left, the squadron takes planes[1] as its leader.
		SquadronManager squadron = Spawn(level => level.submarine_bonus, 25);
		squadron.SquadronDirection(GameManager.DIRECTION_LEFT);
		squadron.SetLeader(GameManager.DIRECTION_LEFT);
		Assert.Same(squadron.planes[1], squadron.squadronLeader);
		Assert.All(squadron.planes, p => Assert.Equal(180, p.transform.localEulerAngles.y, 3));
		Scene.Run(Scene.FRAME);
		Assert.Equal(2, squadron.numOfPlanes);

		squadron.planes[0].ReceivingImpact(0);
		squadron.planes[0].ReceivingImpact(0);
		// Unity objects convert to false once destroyed, so this checks the squadron outlives its
		// first lost craft.
		Assert.True(squadron);
		Assert.Equal(0, Count("powerUp"));
		Submarine last = squadron.planes[1];
		last.ReceivingImpact(0);
		last.ReceivingImpact(0);
		Assert.False(squadron);
		// Once the last craft falls, the squadron is gone, its parent object remains and one
		// power-up appears.
		Assert.True(last.transform.parent.gameObject);
		Assert.Equal(1, Count("powerUp"));
	}
}
