/*
 * Removes itself on entering a trigger whose layer is in one of two layer masks.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
	
	public LayerMask layerMaskForExplosion;
	public LayerMask layerMaskForDissapear;
	
	public float damage;
	public float timeAlive;
	// Use this for initialization
	void Start () {
		
	}

	void OnCollisionEnter (Collision collision) {
		Debug.Log ("Colisiona");
	}
	

	void OnTriggerEnter (Collider collision) {
		Debug.Log ("OnTriggerEnter");
		// Shifting 1 by the layer number gives that layer's bit in the mask. The explosion mask is
		// tested first, so a layer in both masks counts as an explosion.
		if ((layerMaskForExplosion.value & 1 << collision.gameObject.layer) != 0) {
			Debug.Log ("A");
			Explote ();
		} else if ((layerMaskForDissapear.value & 1 << collision.gameObject.layer) != 0) {
			Debug.Log ("B");
			Dissapear ();
		}
	}
	
	void Dissapear () {
		Debug.Log ("desaparece");
	    Destroy (this.gameObject);
	}

	void Explote () {
		Debug.Log ("Explota");
	    Destroy (this.gameObject);
	}
}
