/*
 * Fires physics projectiles from the cannon transform, with a fixed reload delay.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MachineGunController : MonoBehaviour {

	public Transform machinegun;
	public Transform machinegunProjectile;
	public Transform machinegunCannon;
	/// <summary>
	/// Force applied to the projectile along its own forward axis.
	/// </summary>
	public float machinegunForceModule;
	public AudioClip shot;

    private AudioSource audio;
	private float machinegunTimeToLoad;
	private bool machinegunLoaded;
	/// <summary>
	/// Never assigned, so it holds the enum default MACHINE_GUN and the weapon check passes.
	/// </summary>
	WeaponsType currentWeapon;
	
	void Start () {
		machinegunTimeToLoad = 0.2f;
		machinegunLoaded = true;
        audio = GetComponent<AudioSource>();
	}

	void ReloadMachinegun(){
		machinegunLoaded = true;
	}
		
	/// <summary>
	/// Callers may call this on every frame. The machinegunLoaded flag limits fire to one shot per
	/// 0.2 seconds, at most 5 per second.
	/// </summary>
	public void LaunchProjectile(){
		if(currentWeapon == WeaponsType.MACHINE_GUN){ 
			if(machinegunLoaded){						
				Transform projectileInstance = (Transform)Instantiate( machinegunProjectile, machinegunCannon.position, machinegunCannon.rotation );			
				projectileInstance.rigidbody.AddForce( projectileInstance.transform.forward * machinegunForceModule );		
				// Each projectile is removed after 2 seconds, even if it hits nothing.
				Destroy(projectileInstance.gameObject, 2);
				machinegunLoaded = false;
                audio.PlayOneShot(shot);
				Invoke("ReloadMachinegun", machinegunTimeToLoad);
			}
		}
	}
	
	enum WeaponsType{
		MACHINE_GUN,
	}
}
