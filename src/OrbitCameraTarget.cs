/*
 * Keeps the camera rig over the target's ground position and pulls the dolly back as the target
 * climbs above targetHeight. ReturnToSpawn instead eases the rig to the spawn point for a while.
 */
using UnityEngine;

public class OrbitCameraTarget : MonoBehaviour {

	public static OrbitCameraTarget instance;

	public Transform targetTransform;
	public Transform spawnPoint;
	public Transform cameraDolly;
	
	public float targetHeight = 30f;
	public float minZoom = 505f;
	public float zoomIncrement = 1f;
	public bool returnToSpawn = false;
	public float flybackSpeed = 2f;
	private float backToSpawnTimer = 0f;

	private void Awake() {

		if(instance == null) {
			instance = this;
		}
	}

	public void ReturnToSpawn() {
		returnToSpawn = true;
		backToSpawnTimer = 0f;
	}

	private void Update () {

		// fly back if flag is set, otherwise follow the target
		if(returnToSpawn == true) {
			backToSpawnTimer += Time.deltaTime;
			// The lerp fraction reaches 1 after flybackSpeed seconds, so flybackSpeed acts as a
			// duration.
			transform.position = Vector3.Lerp(transform.position, spawnPoint.position, backToSpawnTimer / flybackSpeed);

			// The extra 0.5 s keeps the rig at the spawn point before following resumes.
			if(backToSpawnTimer > flybackSpeed + 0.5f) {
				//stop flying back
				returnToSpawn = false;
			}

		}
		else {
			transform.position = new Vector3(targetTransform.position.x, 0, targetTransform.position.z);
			if(targetTransform.position.y > targetHeight) {
				// Example: minZoom 505, increment 1 and target height 50 give dolly z of -525;
				// below targetHeight the dolly keeps its last position.
				cameraDolly.localPosition = new Vector3(0f, 0f, -(minZoom + (targetTransform.position.y  - targetHeight) * zoomIncrement));
			}
		}
	}
}
