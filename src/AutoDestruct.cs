/*
 * Destroys its own GameObject timeToDestruction seconds after Start.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour {

	public float timeToDestruction = 1f;

	// Use this for initialization
	void Start () {
		Invoke("DestroyObject", timeToDestruction);
	}
	
	private void DestroyObject(){
		if(gameObject != null){
			Destroy( gameObject );
		}
	}
}
