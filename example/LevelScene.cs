// The start, with Program.cs: the level scene that Unity would load, built from the game's own
// classes as the scene would hold them. Missing art and sound are blank placeholders.
using UnityEngine;

public static class LevelScene
{
	// Unity layer indices; Simulator's LAYER_ values are the masks of these.
	public const int LAYER_SUBMARINE = 8, LAYER_SHIP = 9;

	static GameObject explosion, smoke, splash;

	public static Simulator Build()
	{
		Simulator simulator = new GameObject("simulator").AddComponent<Simulator>();
		simulator.fade = new GameObject("fade").AddComponent<GUITextureControl>();
		simulator.fade.guiTexture.texture = new Texture { name = "blank", width = Screen.width, height = Screen.height };
		simulator.loading = Label("loading", TextLibrary.TEXT_LOADING);
		simulator.levelInfo = Label("levelInfo", TextLibrary.TEXT_LEVEL);
		simulator.canvasGUI = new GameObject("canvasGUI");
		new GameObject("hud").AddComponent<GraphicsInterface>();
		new GameObject("music").AddComponent<MusicManager>().clips = Clips("music", 2);
		new GameObject("effects").AddComponent<EffectManager>().clips = Clips("effect", 12);

		explosion = Effect("explosion");
		smoke = Effect("smoke");
		splash = Effect("splash");
		GameObject powerUp = Host.Prefab(new GameObject("powerUp"));
		powerUp.AddComponent<Addtorque>().torqueY = 90;
		DestroyOutOfCamera expiry = powerUp.AddComponent<DestroyOutOfCamera>();
		expiry.timeLife = 5;
		expiry.bonusAccount = true;

		simulator.submarine_0 = Squadron("submarine_0", 2, false, null);
		simulator.submarine_1 = Squadron("submarine_1", 3, false, null);
		simulator.submarine_2 = Squadron("submarine_2", 3, false, null);
		simulator.submarine_bonus = Squadron("submarine_bonus", 2, false, powerUp);
		GameObject[] bosses = new GameObject[10];
		for (int i = 0; i < bosses.Length; i++)
			bosses[i] = Squadron("boss_" + (i + 1), 1, true, null);
		simulator.boss_1 = bosses[0]; simulator.boss_2 = bosses[1]; simulator.boss_3 = bosses[2]; simulator.boss_4 = bosses[3]; simulator.boss_5 = bosses[4];
		simulator.boss_6 = bosses[5]; simulator.boss_7 = bosses[6]; simulator.boss_8 = bosses[7]; simulator.boss_9 = bosses[8]; simulator.boss_10 = bosses[9];

		// Sinking submarines end on this trigger, below the play area.
		Box(new GameObject("surface") { tag = "surface" }, new Vector3(0, -12, 0), new Vector3(200, 2, 10), true);
		Gun();
		return simulator;
	}

	/// <summary>
	/// The player's own weapons are not in these files: standing in for them, one hit on the first
	/// live submarine. Returns the submarine hit, or null when none is alive.
	/// </summary>
	public static Submarine HitNext()
	{
		foreach (Submarine submarine in Object.FindObjectsOfType<Submarine>())
			if (submarine.IsAlive())
			{
				submarine.ReceivingImpact(submarine.transform.position.x);
				return submarine;
			}
		return null;
	}

	static GUITextControl Label(string name, int textID)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<GUIText>();
		GUITextControl label = go.AddComponent<GUITextControl>();
		label.textID = textID;
		return label;
	}

	static AudioClip[] Clips(string name, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
			clips[i] = new AudioClip { name = name + "_" + i };
		return clips;
	}

	static GameObject Effect(string name)
	{
		GameObject effect = Host.Prefab(new GameObject(name));
		effect.AddComponent<AutoDestruct>().timeToDestruction = 2;
		return effect;
	}

	static Collider Box(GameObject go, Vector3 position, Vector3 size, bool trigger)
	{
		go.transform.position = position;
		Collider box = go.AddComponent<Collider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A squadron of submarines in a row, the first one at the front when heading right.</summary>
	static GameObject Squadron(string name, int size, bool boss, GameObject powObject)
	{
		GameObject root = Host.Prefab(new GameObject(name));
		SquadronManager squadron = root.AddComponent<SquadronManager>();
		squadron.isBonus = powObject != null;
		squadron.powObject = powObject;
		squadron.planes = new Submarine[size];
		for (int i = 0; i < size; i++)
		{
			GameObject go = new GameObject("submarine") { layer = LAYER_SUBMARINE };
			go.transform.parent = root.transform;
			Box(go, new Vector3(-5 * i, 0, 0), new Vector3(4, 2, 2), false);
			Submarine submarine = squadron.planes[i] = go.AddComponent<Submarine>();
			submarine.isBoss = boss;
			submarine.endured = boss ? 10 : 2;
			submarine.currentSpeed = boss ? 2 : 3;
			submarine.sinkSpeed = 2;
			submarine.effectExplosion = explosion;
			submarine.effectSmoke = smoke;
			submarine.effectExplosionWater = splash;
		}
		return root;
	}

	/// <summary>The player's machine gun above the water, fired by a touch held on its trigger.</summary>
	static void Gun()
	{
		TouchManager touchManager = new GameObject("touchManager").AddComponent<TouchManager>();
		touchManager.layerMask = 1 << LAYER_SHIP;

		MachineGunController gun = new GameObject("machinegun").AddComponent<MachineGunController>();
		gun.transform.position = new Vector3(0, 12, 0);
		gun.machinegun = gun.transform;
		gun.machinegunCannon = new GameObject("cannon").transform;
		gun.machinegunCannon.parent = gun.transform;
		gun.machinegunCannon.position = new Vector3(0, 9, 0);
		gun.machinegunCannon.rotation = Quaternion.Euler(90, 0, 0);
		gun.machinegunForceModule = 1000;
		gun.shot = new AudioClip { name = "shot" };

		GameObject projectile = Host.Prefab(new GameObject("projectile"));
		projectile.AddComponent<Rigidbody>();
		Box(projectile, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), true);
		Projectile shell = projectile.AddComponent<Projectile>();
		shell.layerMaskForExplosion = 1 << LAYER_SUBMARINE;
		shell.layerMaskForDissapear = ~(1 << LAYER_SUBMARINE);
		gun.machinegunProjectile = projectile.transform;

		GameObject trigger = new GameObject("trigger") { layer = LAYER_SHIP };
		Box(trigger, new Vector3(0, 12, 0), new Vector3(4, 4, 4), true);
		TriggerMachinegun triggerMachinegun = trigger.AddComponent<TriggerMachinegun>();
		triggerMachinegun.touchManager = touchManager;
		triggerMachinegun.objectWithCollider = trigger;
		triggerMachinegun.machineGunController = gun;
	}
}
