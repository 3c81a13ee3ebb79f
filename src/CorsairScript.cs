/*
 * Each physics step, snaps this object onto the surface below the target and turns it to the
 * target's flattened horizontal heading.
 */
using UnityEngine;

public class CorsairScript : MonoBehaviour {

	public Transform targetTransform;
	public LayerMask targetLayers;

	void FixedUpdate () {

		RaycastHit hit;
		Ray ray;

		ray = new Ray(targetTransform.transform.position, Vector3.down);
		if (Physics.Raycast (ray, out hit, 1000, targetLayers.value) == true) {

			transform.position = hit.point;
			transform.forward = new Vector3(targetTransform.forward.x,0f,targetTransform.forward.z).normalized;

		}
	}
}
