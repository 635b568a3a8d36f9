using UnityEngine;

/// <summary>
/// Fires the machine gun on every frame that a touch stays on objectWithCollider.
/// MachineGunController's reload delay limits the rate of fire.
/// </summary>
public class TriggerMachinegun : MultiTouchListener {
	
	public MachineGunController machineGunController;
	public AudioClip shot;
    private AudioSource audio;
	// Use this for initialization
	void Start () {
		// Subscribes to the TouchManager events.
		Initialize ();
	}

	protected void TouchStarted(TouchManager.CustomTouch customTouch)
	{
	
	}
	
	/// <summary>
	/// Both Moved and Stationary touches come here, so holding a finger still keeps firing.
	/// </summary>
	protected override void Touching(TouchManager.CustomTouch customTouch)
	{
		if (customTouch.objectTouched.Equals(objectWithCollider)) {
			machineGunController.LaunchProjectile ();
		}
	}

	protected override void TouchEnded(TouchManager.CustomTouch customTouch)
	{
	}
}
