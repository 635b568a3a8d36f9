using UnityEngine;

/// <summary>
/// Keeps the object flat by setting its world z to 0 on every frame.
/// </summary>
public class ZToZero : MonoBehaviour {

	void Update () {
		Vector3 aux = transform.position;
		aux.z = 0;
		transform.position = aux;
	}
}
