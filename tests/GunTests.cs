/*
 * Drives the gun, its projectiles and the drag-to-rotate control with simulated touches, where
 * Drag posts one touch and then steps exactly one frame, and Hold begins a touch and keeps it
 * stationary for the rest of the given frame count. The gun tests use the level built by
 * Scene.Level(1) and find its objects by type. The collision test temporarily redirects
 * Console.Error to read the projectile's log messages and restores it in a finally block, so a
 * failed assertion does not leave the error stream redirected.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GunTests
{
	/// <summary>
	/// The Began frame counts toward frames, so Hold(x, y, 30) covers 30 frames in total.
	/// </summary>
	static void Hold(float x, float y, int frames)
	{
		Drag(TouchPhase.Began, x, y);
		for (int i = 1; i < frames; i++) Drag(TouchPhase.Stationary, x, y);
	}

	[Fact]
	public void HeldTouchOnTheTriggerFiresAtTheReloadRate()
	{
		Scene.Level(1);
		MachineGunController gun = Object.FindObjectsOfType<MachineGunController>()[0];
		AudioSource audio = gun.GetComponent<AudioSource>();
		// A touch held at x 100 fires nothing, while the same hold at x 0 fires five shots in 30
		// frames, each playing gun.shot; the last shot moves straight down at
		// machinegunForceModule × 0.02.
		Hold(100, 12, 30);
		Assert.Empty(audio.played);

		Hold(0, 12, 30);
		Assert.Equal(5, audio.played.Count);
		Assert.All(audio.played, clip => Assert.Same(gun.shot, clip));
		Projectile shot = Object.FindObjectsOfType<Projectile>().Last();
		Assert.Equal(new Vector3(0, -gun.machinegunForceModule * 0.02f, 0), shot.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void ProjectileIsRemovedAfterTwoSeconds()
	{
		Scene.Level(1);
		// The surface collider is removed so that the shot can only disappear by timing out, which
		// it does after 1.8 seconds and by 2.0 seconds.
		Object.Destroy(Object.FindObjectsOfType<Collider>().Single(c => c.gameObject.tag == "surface").gameObject);
		Hold(0, 12, 2);
		Projectile shot = Object.FindObjectsOfType<Projectile>().Single();
		Scene.Run(1.8f);
		Assert.True(shot);
		Scene.Run(0.2f);
		Assert.False(shot);
	}

	[Fact]
	public void ProjectileExplodesOnSubmarinesAndDisappearsOnTheRest()
	{
		Scene.Level(1);
		Transform prefab = Object.FindObjectsOfType<MachineGunController>()[0].machinegunProjectile;
		GameObject submarine = new GameObject("submarine") { layer = LevelScene.LAYER_SUBMARINE };
		submarine.transform.position = new Vector3(100, 100, 0);
		submarine.AddComponent<Collider>();
		TextWriter error = System.Console.Error;
		var log = new StringWriter();
		System.Console.SetError(log);
		try
		{
			var onSubmarine = (Transform)Object.Instantiate(prefab, submarine.transform.position, Quaternion.identity);
			Scene.Run(Scene.FRAME);
			Assert.False(onSubmarine);
			// The submarine hit logs the explosion message and not the disappearance one; a shot
			// placed on the surface logs the disappearance, and one whose layerMaskForDissapear is
			// 0 stays alive there.
			Assert.Contains("Explota", log.ToString());
			Assert.DoesNotContain("desaparece", log.ToString());
			var onSurface = (Transform)Object.Instantiate(prefab, new Vector3(0, -12, 0), Quaternion.identity);
			Scene.Run(Scene.FRAME);
			Assert.False(onSurface);
			Assert.Contains("desaparece", log.ToString());
			var ignoring = (Transform)Object.Instantiate(prefab, new Vector3(0, -12, 0), Quaternion.identity);
			((Projectile)ignoring.GetComponent(typeof(Projectile))).layerMaskForDissapear = 0;
			Scene.Run(Scene.FRAME);
			Assert.True(ignoring);
		}
		finally
		{
			System.Console.SetError(error);
		}
	}

	static void Drag(TouchPhase phase, float x, float y)
	{
		Scene.Touch(phase, x, y);
		Host.Step(Scene.FRAME);
	}

	[Fact]
	public void DraggingTurnsBothObjectsWithinTheirBounds()
	{
		Scene.Empty();
		TouchManager touchManager = Scene.New<TouchManager>();
		// The mask admits only the ship layer, and the 5000 by 5000 pad on that layer sits under
		// every touch the test makes.
		touchManager.layerMask = 1 << LevelScene.LAYER_SHIP;
		GameObject pad = new GameObject("pad") { layer = LevelScene.LAYER_SHIP };
		pad.AddComponent<Collider>().size = new Vector3(5000, 5000, 1);
		RotateObjectDragging drag = Scene.New<RotateObjectDragging>();
		drag.touchManager = touchManager;
		drag.objectWithCollider = pad;
		drag.objectToRotate = new GameObject("turret");
		drag.objectToRotate2 = new GameObject("cannon");
		drag.speedRotationModule = 3;
		drag.xAxis = drag.yAxis = true;
		drag.boundsDegreesInXAxis = new Vector2(-30, 30);
		drag.boundsDegreesInYAxis = new Vector2(-10, 10);
		Transform turret = drag.objectToRotate.transform, cannon = drag.objectToRotate2.transform;
		turret.localEulerAngles = new Vector3(-5, 0, 0);
		Host.Step(Scene.FRAME);

		Drag(TouchPhase.Began, 0, 0);
		Drag(TouchPhase.Moved, -50, 0);
		// Moving the touch by -50 pixels turns the turret's z to +5 and the cannon's y to -5,
		// shown as 355; the jump to -1000 would go far past the bounds, so both stop at 30 and
		// 330, while the untouched x tilt stays at the starting -5, shown as 355.
		Assert.Equal(5, turret.localEulerAngles.z, 3);
		Assert.Equal(355, cannon.localEulerAngles.y, 3);
		Drag(TouchPhase.Moved, -1000, 0);
		Assert.Equal(30, turret.localEulerAngles.z, 3);
		Assert.Equal(330, cannon.localEulerAngles.y, 3);
		Assert.Equal(355, turret.localEulerAngles.x, 3);

		drag.DisableRotation();
		Drag(TouchPhase.Moved, -900, 0);
		Assert.Equal(30, turret.localEulerAngles.z, 3);
		drag.EnabledRotation();
		Drag(TouchPhase.Moved, -900, 0);
		// Z drops from 30 to 20 only if the enabled move to -900 is measured from -1000, which
		// means the touch made while rotation was disabled is not counted as a step; 100 pixels
		// give 10 degrees here, the same rate as the first 50-pixel step.
		Assert.Equal(20, turret.localEulerAngles.z, 3);
		Assert.Equal(340, cannon.localEulerAngles.y, 3);

		// The tilt is bounded around the starting -5 degrees, and the two axes hold together.
		Drag(TouchPhase.Moved, -900, 200);
		Assert.Equal(5, turret.localEulerAngles.x, 3);
		Assert.Equal(20, turret.localEulerAngles.z, 3);
		// Another 300 pixels to the left would add 30 degrees to 20, but z stops at its 30 bound
		// while x stays at 5.
		Drag(TouchPhase.Moved, -1200, 200);
		Assert.Equal(5, turret.localEulerAngles.x, 3);
		Assert.Equal(30, turret.localEulerAngles.z, 3);
	}
}
