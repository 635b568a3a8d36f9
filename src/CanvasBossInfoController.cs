/*
 * Component whose Start and Update bodies are empty, so it does nothing when run.
 */
using UnityEngine;

[System.Serializable]
public class CanvasBossInfoController : MonoBehaviour {

	public virtual void Start () {
	
	}
	
	public virtual void Update () {
	
	}
}
