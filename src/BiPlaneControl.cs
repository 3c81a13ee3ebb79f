/*
 * Flies the player's biplane by moving and rotating its transform directly, leaving the rigidbody
 * out of the motion until a crash. Update handles the Escape key, bomb drops on a cooldown and two
 * downward wingtip raycasts that set canPitchDown. It also clamps the plane under a height ceiling
 * and inside a circle around the world origin, and while dead it counts down to Respawn.
 * FixedUpdate applies forward motion and pitch, roll and yaw input, easing the nose level and the
 * wings upright when allowed. OnCollisionEnter hands the plane to physics, spawns an explosion and
 * sometimes a crater, and starts the respawn countdown.
 */
using UnityEngine;

public class BiPlaneControl : MonoBehaviour
{
	public static BiPlaneControl instance;

	public Transform spawnPoint;
	public GameObject craterPrefab;

	public Texture[] BiPlaneTextures;
	public GameObject model;
	
	private int _bunnyKillScore;

	public int bunnyKillScore{
		get{ return _bunnyKillScore; }
		set{ _bunnyKillScore = value; }
	}
	
	public GameObject explosion;		// an explosion prefab to show when the plane crashes

	public GameObject[] bombPrefabs;		// array of bomb prefabs to instantiate if bombButton is pressed	
	/// <summary>
	/// Also filters the wingtip raycasts and the crater ground raycast.
	/// </summary>
	public LayerMask layermask;			// used to provide the plane's rigidbody with a rotational point when it hits something
	public Transform wingTipLeftPos;
	public Transform wingTipRightPos;
	public float raycastLength;
	public Transform Propplacement;		// placement of the plane propeller

	public bool goForward;				// Does plane move forward by default
	public bool easePlane;

	/// <summary>
	/// Seconds left before another bomb may drop; it counts down in Update and is reset to
	/// bombDelay after each drop.
	/// </summary>
	private float _bombDelay;
	public float RollAngle;				// Roll (x), Pitch (y) & Yaw (z) angle of plane - measured in degrees / second
	public float PitchAngle;
	public float engineStallTime;		// measures the time from the engine throttle being used is reduced to 0
	
	
	private Rigidbody rigidbody;			
	private float respawnTimer;
	/// <summary>
	/// Recomputed every Update: false when either wingtip ray hits within raycastLength.
	/// FixedUpdate then forces easing, blocks rolling and turns downward pitch input into a
	/// pull-up.
	/// </summary>
	private bool canPitchDown=true;

	private bool easeAngles = true;
	public bool useForce = true;
	public float forwardSpeed = 1;
	public float maxForwardAcceleration = 0.5f;
	public float accelerationDelta = 0.05f;
	public float RollSpeed = 5;
	public float PitchSpeed = 5f;
	public float HeadingSpeed = 2;
	public float bombDelay = 3;


	public float rollEaseBackSpeed = 0.05f;
	public float pitchEaseBackSpeed = 0.05f;
	public float easeDelay = 0.5f;
	public float maxHeight = 120;
	private bool isAlive = true;
	public float respawnTime = 2.8f;
	public float maximumrange = 1200;

	void Awake()
	{	
		rigidbody = GetComponent<Rigidbody>();
		// The first BiPlaneControl to wake becomes the shared instance, and later ones do not
		// replace it.
		if (instance == null){ instance = this; }
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("MainMenu");
		}

		if (isAlive)
		{
			easeDelay -= Time.deltaTime;

			// Drop bomb
			if (_bombDelay < 0) {
				_bombDelay = 0;
			}
			else if (_bombDelay > 0) {
				_bombDelay -= Time.deltaTime;
			}
			if(Input.GetAxis("Fire1")>0){
				// A prefab is picked every frame that Fire1 is held, but a bomb spawns only once
				// the cooldown has reached zero.
				int _rng = Random.Range(0, bombPrefabs.Length);
				if ( _bombDelay <= 0 ){
					Instantiate(bombPrefabs[_rng], transform.position, Random.rotation);
					_bombDelay = bombDelay;
				}
			}
			
			// Reset each frame so only this frame's wingtip hits block pitching down.
			canPitchDown = true;
			if (wingTipLeftPos != null){
				Ray _ray = new Ray(wingTipLeftPos.position, Vector3.down);
				RaycastHit _raycastHit;

				if (Physics.Raycast(_ray, out _raycastHit, raycastLength, layermask)){
					Debug.DrawLine(wingTipLeftPos.position, _raycastHit.point, Color.red, 4);

					canPitchDown = false;
				}
				else {
					Debug.DrawRay(wingTipLeftPos.position, Vector3.down * raycastLength, Color.yellow, 4);
				}
			}

			if (wingTipRightPos != null){
				Ray _ray = new Ray(wingTipRightPos.position, Vector3.down);
				RaycastHit _raycastHit;
				
				if (Physics.Raycast(_ray, out _raycastHit, raycastLength, layermask))
				{
					Debug.DrawLine(wingTipRightPos.position, _raycastHit.point, Color.red, 4);

					canPitchDown = false;
				}
				else {
					Debug.DrawRay(wingTipRightPos.position, Vector3.down * raycastLength, Color.yellow, 4);
				}
			}
			
			
			if ( transform.position.y > maxHeight ){
				transform.position = new Vector3( transform.position.x, maxHeight, transform.position.z );
			}

			// Keeps the plane inside a circle of radius maximumrange around the origin, keeping
			// its height. For example, (900, y, 900) has a horizontal length of about 1273, so it
			// is moved to about (848.5, y, 848.5).
			Vector3 _horizPosition = new Vector3(transform.position.x, 0, transform.position.z);
			if ( _horizPosition.magnitude > maximumrange ){
				_horizPosition = _horizPosition.normalized * maximumrange;
				transform.position = new Vector3(_horizPosition.x, transform.position.y, _horizPosition.z);
			}
			
		}
		else
		{	
			// respawnTimer is zeroed at the crash, so Respawn runs once respawnTime seconds have
			// passed.
			respawnTimer += Time.deltaTime;
			if (respawnTimer > respawnTime){ Respawn(); }
		}
	}


	private void FixedUpdate()
	{
		if (isAlive)
		{
			Vector3 _horizForward = new Vector3(transform.forward.x, 0, transform.forward.z);
			if (goForward)
			{
				// _horizForward is not normalised, so this dot product is cos² of the pitch: 1
				// when level, 0.25 in a 60° climb or dive. Acceleration shrinks as the nose leaves
				// level.
				float _dot = Vector3.Dot(transform.forward, _horizForward);

				// Speed is in units per fixed step, not per second. Growth stops above
				// maxForwardAcceleration, and anything more than one step above it is bled off.
				// For example, accelerationDelta 0.05 with a 0.02 s step in level flight adds
				// 0.001 per step.
				transform.Translate(Vector3.forward * forwardSpeed);
				float _f = 1f;
				if ( forwardSpeed > maxForwardAcceleration ){ _f = 0f; }
				forwardSpeed += (accelerationDelta * _dot * _f) * Time.fixedDeltaTime;

				if (forwardSpeed < 0) {
					forwardSpeed = 0;
				}
				else if (forwardSpeed > maxForwardAcceleration + accelerationDelta * Time.fixedDeltaTime) {
					forwardSpeed -= accelerationDelta * Time.fixedDeltaTime;
				}
			}

			// Reads as (easePlane && easeAngles) || !canPitchDown. easeAngles still holds the
			// previous step's value here, so easing starts on the step after one with no input.
			if (easePlane && easeAngles || !canPitchDown) { transform.rotation = Quaternion.LookRotation( Vector3.RotateTowards( transform.forward, _horizForward, pitchEaseBackSpeed, 1 ), Vector3.RotateTowards( transform.up, Vector3.up, rollEaseBackSpeed, 1 ) ); }
			easeAngles = true;
			float _vAxis = Input.GetAxis("Vertical");
			if ( Mathf.Abs(_vAxis) > 0.01f ){ 
				easeAngles = false;
				easeDelay = 0.1f;
				
				// Positive Vertical input rotates the nose down. Near the ground that input is
				// dropped instead, and if the nose points more than about 17° below level it is
				// pulled up at three times PitchSpeed.
				if ( _vAxis > 0 && !canPitchDown ){
					if ( transform.forward.y < -0.3f ){ transform.Rotate(Vector3.right, -_vAxis * PitchSpeed * 3, Space.Self); }
					easeAngles = true; easeDelay = 0; _vAxis = 0;
				}
				
				transform.Rotate(Vector3.right, _vAxis * PitchSpeed, Space.Self); 
			}

			// Rolling is allowed only while neither wingtip is near the ground.
			if ( canPitchDown ){
				if ( Mathf.Abs(Input.GetAxis("Horizontal")) > 0.01f ){
					transform.Rotate(Vector3.forward, -Input.GetAxis("Horizontal") * RollSpeed, Space.Self);
					easeDelay = 0.3f;
					easeAngles = false;
				}
			}
			
			if ( Mathf.Abs(Input.GetAxis("Horizontal2")) > 0.01f ){
				transform.Rotate(-Vector3.up, -Input.GetAxis("Horizontal2") * HeadingSpeed, Space.Self );
				easeDelay = 0.1f;
				easeAngles = false;
			}
		}
	}
	
	// initialises plane for a fresh start
	// e.g. at the beginning of the level and when plane crashes
	public void Respawn()
	{
        transform.position = spawnPoint.position;
		transform.rotation = spawnPoint.rotation;
        transform.forward = spawnPoint.forward;
		
        forwardSpeed = 0;

		// Restores the state the transform-driven flight needs after a crash has enabled gravity,
		// drag and free rotation.
		rigidbody.freezeRotation = true;
		rigidbody.drag = 0;
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		
        GetComponent<BiPlaneSounds>().ResetEngine();
		
		isAlive = true;

		int _rng = Random.Range(0, BiPlaneTextures.Length);
		// Changes the shared material, so every renderer using that material gets the new texture.
		model.GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_MainTex", BiPlaneTextures[_rng]);
	}


	void OnCollisionEnter(Collision collision)
	{
		// Every collision stops forward motion, even while the plane is already dead.
		forwardSpeed = 0;
		float _angle = 0;
		bool _hitTop = false;
		Vector3 _normal = new Vector3(0, 0, 0);
		Vector3 _point = Vector3.zero;
		string _name = collision.gameObject.name;
		// work out if plane hit the ground. if it did, remove control and fall out of the sky!
		foreach (ContactPoint _c in collision.contacts)
		{
			// Only the last contact's normal and point survive the loop, and they drive the crash
			// push and the crater.
			_normal = _c.normal; _point = _c.point;
			_angle = Vector3.Angle(_c.normal, transform.forward);
			// _hitTop ends true whenever the collision has at least one contact, whichever way the
			// plane faces.
			if ( transform.up.y > 0 ){ _hitTop = true; }else{ _hitTop=true; }
		}
		
		if (isAlive){
			if (_hitTop){
				if ( enabled ){
					// Hands the plane to physics so it falls and tumbles.
					rigidbody.freezeRotation = false; rigidbody.useGravity = true; rigidbody.drag = 0.1f;
					
					rigidbody.AddForceAtPosition(_normal*5000, Propplacement.position);
					
					GameObject _e = Instantiate(explosion, Propplacement.position, Quaternion.identity) as GameObject;
					
					GetComponent<BiPlaneSounds>().PlayCrashSound();
					Destroy(_e, 6);

					// Find Ground
					RaycastHit _raycastHit;
					// A crater spawns only on an object named "Terrain". The ray starts 4 units
					// above the contact and reaches 10 down, so it finds ground up to 6 units
					// below the contact.
					if (_name == "Terrain" && craterPrefab != null && Physics.Raycast(_point + Vector3.up*4, Vector3.down, out _raycastHit, 10, layermask)){
						GameObject _c = Instantiate(craterPrefab, _raycastHit.point + Vector3.up * 0.7f, Quaternion.identity) as GameObject;
						Vector3 _rs = Random.onUnitSphere;
						// The crater sits 0.7 above the ground, its up axis on the ground normal,
						// with a random horizontal heading.
						_c.transform.LookAt(_c.transform.position + new Vector3(_rs.x,0,_rs.z), _raycastHit.normal);
					}
					
					
					// Stops flight control in FixedUpdate and switches Update to the respawn
					// countdown.
					isAlive = false;
					respawnTimer = 0;
					
					OrbitCameraTarget.instance.ReturnToSpawn();
				}
			}
			else {
				transform.rotation = Quaternion.LookRotation( new Vector3(transform.forward.x,0,transform.forward.z).normalized, Vector3.up );
			}
		}
	}
}
