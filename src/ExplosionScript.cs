/*
 * Grows the sphere collider's radius at a steady rate for explosionTime seconds, then destroys the
 * object.
 */
using UnityEngine;

public class ExplosionScript : MonoBehaviour {
	private float explosionGrowrate;
	public float explosionTime = 0.4f;
	public float explosionRadius = 5f;
	private float currentTime = 0f;

	private SphereCollider collider;

	private void Awake() {
		// Example: radius 5 over 0.4 s gives 12.5 units per second, added to the collider's
		// starting radius.
		explosionGrowrate = explosionRadius / explosionTime;
		collider = GetComponent<SphereCollider>();
	}

	private void Update () {

		//grow until ready to die
		if(currentTime < explosionTime) {
			currentTime += Time.deltaTime;
			collider.radius += explosionGrowrate * Time.deltaTime;
		} else {
			//die
			Destroy(gameObject);
		}
	}
}
