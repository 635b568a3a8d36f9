/*
 * Destroys its own game object timeLife seconds after Start; with bonusAccount set it first clears
 * Simulator's bonus score and perfect flag.
 */
using UnityEngine;

[System.Serializable]
public class DestroyOutOfCamera : MonoBehaviour {

    public float timeLife = 1;
    public bool bonusAccount = false;

    public virtual void Start()
    {
        Invoke("DestroyObject", timeLife);
    }

	public virtual void DestroyObject() {
        if (gameObject) {     //if gameobject is destroyed, cant be called
            if (bonusAccount) {
                Simulator.SCORE_BONUS = 0;
                Simulator.IS_PERFECT = false;
            }

            Destroy(gameObject);
        }
		
	}		
}
