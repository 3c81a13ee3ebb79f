using UnityEngine;

/// <summary>
/// Handles a bunny's death by explosion or falling, then shrinks the corpse and destroys its
/// parent.
/// </summary>
public class BunnyKillDetect : MonoBehaviour {

	public LayerMask layermask;
	public GameObject bloodSprayPrefab;
	public GameObject[] bloodSplatPrefabs;
	public AudioClip[] splatSounds;

	public float corpseExistanceTime = 5f;

	private float corpseExistanceTimer = 0f;
	private float destroyTimer = 0f;
	private bool isCorpse = false;
	private bool markedForDestroy = false;

	private float localScale;
	private float localScaleStep;
	
	private void Awake() {

		localScale = transform.localScale.x;
		// Shrink rate per second such that the scale reaches zero in 0.5 seconds; for example
		// scale 2 gives a step of 4.
		localScaleStep = localScale / 0.5f;

		Radar.instance.CreateRadarBlip(gameObject, Radar.instance.blipPrefab_boid);
	}
	
	private void Update() {
		

		// check if bunny needs to die
		if(transform.position.y < -10) {

			//kill bunny
			if(!isCorpse) {
				MakeCorpse();
			}
			// The parent object is destroyed, taking the whole bunny with it.
			Destroy(transform.parent.gameObject);
		}

		// count 'dead' seconds down to the timer to be destroyed
		if(isCorpse == true) {
			corpseExistanceTimer += Time.deltaTime;
			if(corpseExistanceTimer > corpseExistanceTime) {
				markedForDestroy = true;
			}
		}

		// the final step, make the bunny small and remove it from the game
		if(markedForDestroy == true) {
			destroyTimer += Time.deltaTime;
			localScale -= localScaleStep * Time.deltaTime;
			transform.localScale = Vector3.one * localScale;

			if(localScale <= 0f) {
				// actually ded
				Destroy(transform.parent.gameObject);
			}

		}
	}

	//Describes how bunnies react to getting hit by explosives
	private void OnTriggerEnter(Collider collision) {
		//Only reacts to explosives
		if(collision.gameObject.layer == LayerMask.NameToLayer("Explosion") && !isCorpse) {

			// add a random blood splat sprite just above goundlevel facing away from the explosion, position projected onto the ground via casting
			int prefabInt = Random.Range(0, bloodSplatPrefabs.Length);
			RaycastHit hit;
			// Casts down from 4 units above the bunny over 10 units to find the ground under the
			// splat.
			if (Physics.Raycast (transform.position + Vector3.up * 4f, Vector3.down, out hit, 10f, layermask)){
				GameObject obj = Instantiate (bloodSplatPrefabs [prefabInt], hit.point + Vector3.up * 0.9f, Quaternion.identity) as GameObject;
				obj.transform.LookAt (new Vector3 (collision.transform.position.x, (hit.point + Vector3.up * 0.9f).y, collision.transform.position.z), Vector3.up);
				// LookAt faces the explosion, so a half turn makes the splat face away from it.
				obj.transform.Rotate (Vector3.up, 180f, Space.Self);
			}

			// un-freeze the rigidbodies of the various parts of the Bunny
			Rigidbody[] rb = gameObject.GetComponentsInParent<Rigidbody>();

			foreach(Rigidbody r in rb) {
				r.freezeRotation = false;
				r.drag = .4f;
				r.angularDrag = .4f;
				// The force origin is placed 10 units below the explosion, so the bunny is thrown up.
				r.AddExplosionForce (2000f, collision.transform.position + Vector3.down * 10f, 20f);
			}
			if(collision.gameObject.name == "bunnyKiller") {
				// An explosion named "bunnyKiller" scores 3 per bunny, any other explosion 1.
				BiPlaneControl.instance.bunnyKillScore += 3;
			} else {
				BiPlaneControl.instance.bunnyKillScore += 1;
			}

			//play a sound
	   		int splatSoundInt = Random.Range(0, splatSounds.Length);
			if(GetComponent<AudioSource>() != null) {
				GetComponent<AudioSource>().PlayOneShot(splatSounds[splatSoundInt]);
			}

			MakeCorpse ();
		}
	}
	
	/// <summary>
	/// Removes the radar blip, counts the kill and starts the corpse timer; the boid is dropped but
	/// its renderable kept.
	/// </summary>
	private void MakeCorpse() {

		Radar.instance.RemoveRadarBlip(gameObject);
		BunnyDeathCount.instance.AddDeathCounter();

		isCorpse = true;

		// remove from boid manager
		if(BoidManager._this != null)
		{
			
			BunnyBoidBehaviour bb = GetComponent<BunnyBoidBehaviour>();
			if(bb != null)
			{
								
				BoidManager._this.RemoveBoid(bb.myBoid, true);
			}
		}
	}
}
