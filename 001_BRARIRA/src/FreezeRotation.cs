/*
 * Resets world rotation to identity every frame, cancelling inherited parent rotation.
 */
using UnityEngine;

public class FreezeRotation : MonoBehaviour {

	void Update () {
		transform.rotation = Quaternion.Euler(Vector3.zero);
	}
}
