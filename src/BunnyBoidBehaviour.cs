/*
 * Makes a boid hop in a four-state loop driven once per Boid.Update. It turns toward a heading and
 * waits, then sets a jump toward the target, or straight up once there. It waits for the body to
 * settle, then picks a new heading mixing the target direction with a random one. It writes
 * myBoid.force, which Boid applies as an impulse times forceMultiplier. Speed and size multipliers
 * come from BoidManager._this.
 */
using UnityEngine;

public class BunnyBoidBehaviour : BoidBehaviour 
{
	private bool init = true;
    private Quaternion myRotation = new Quaternion();

    public float waitTimer;
    public bool doJump;
	private Vector3 dirDelta = new Vector3(0,0,0);
	private Vector3 dirTarget = new Vector3(0,0,1);

	public int state;

	public float scale = 1f;
	
	public bool drawTargetLine;

	
	/// <summary>
	/// Every boid needs at least one boid behaviour.
	/// </summary>
	public override void ApplyBehaviour() 
	{
		if (init){
			init = false;
			// The first call seeds scale, target range, start delay and heading from the inherited
			// random value. For example, random 0.5 gives scale 1.0 and targetRange 3.
			scale = Mathf.Lerp(0.8f, 1.2f, random);
			myBoid.myGameObject.transform.localScale = Vector3.one * scale;
			myBoid.targetRange = scale * 3;
			waitTimer = random * 3;
			myRotation.eulerAngles = new Vector3(0, random*360, 0);
		}

		// Cleared each call so only the jump step pushes the body.
		myBoid.force = new Vector3(0,0,0);

		float _speedMultiplier = BoidManager._this.boidSpeedMultiplier;

		myBoid.rigidbody.transform.rotation = myRotation;
		dirDelta = dirTarget - myBoid.rigidbody.transform.forward;

		// A boid that falls below y = -5 is handed to RemoveBoid, and nothing else runs this call.
		if (myBoid.rigidbody.transform.position.y < -5){ BoidManager._this.RemoveBoid(myBoid, false); return; }
		
		myBoid.myGameObject.transform.localScale = Vector3.one * scale * BoidManager._this.boidSizeMultiplier;

		switch (state)
		{
			case 0:
				if (waitTimer >= 0){
					waitTimer -= 0.2f * _speedMultiplier;
					Vector3 _horizTurn = new Vector3(dirDelta.x, 0, dirDelta.z);
					if (_horizTurn.magnitude < 0.2) { state++; }
				}
				else {
					state++;
				}
			break;
			case 1:
				float _jumpDistMuliplier = Mathf.Max(1, Mathf.Min(myBoid.deltaToTarget.magnitude/10, 1));
				
				if (!myBoid.targetReached) {
					// Away from the target the jump force is set only half the time, but doJump is
					// set either way, so state 2 still waits.
					if (Random.value > 0.5f)
					{
						Vector3 _jumpVec = new Vector3(0,0,0);
						_jumpVec += myBoid.rigidbody.transform.forward;
						_jumpVec += new Vector3(0,1,0) * _jumpDistMuliplier;
						_jumpVec = Vector3.Normalize(_jumpVec);
						// The size-multiplier term is added after the product. For example, a roll
						// of 8, scale 1.1 and size multiplier 1 give 8 × 1.1 × 1.1 = 9.68.
						_jumpVec *= Random.Range(5f,12f) * (_jumpDistMuliplier + Mathf.Max(0, scale-1) ) * scale + (BoidManager._this.boidSizeMultiplier-1) ;
				    
						myBoid.force += _jumpVec;
					}
							
					doJump = true;
				}
				else {
					myBoid.force += new Vector3(0, scale + Mathf.Max(0, BoidManager._this.boidSizeMultiplier-1) , 0) * 5 ;
					doJump = true;
				}
				
				waitTimer = Random.Range(0.5f, 2f) * _jumpDistMuliplier;
				state++;
			break;
			case 2:
				if (doJump) {
					// doJump stays true until speed drops under 0.05, which also freezes turning
					// below.
					if (myBoid.rigidbody.velocity.magnitude < 0.05){ doJump = false; }
				}
				else {
					waitTimer -= 0.1f * _speedMultiplier;
					if (waitTimer < 0) { state++; }
				}
			break;
			case 3:
				Vector2 _randUnit = Random.insideUnitCircle;
				// Both parts are unit length, so the random heading and the target direction weigh
				// equally.
				Vector3 _dir = Vector3.Normalize(new Vector3(_randUnit.x, 0, _randUnit.y)*0.5f) + myBoid.deltaToTarget.normalized*1f;
				dirTarget = _dir.normalized;
				
				waitTimer = Random.Range(0.5f, 3f);
				state = 0;
			break;

			default:
				state = 0;
			break;
		}

		// While not jumping, the heading moves 20% of the way toward dirTarget each call.
		if (!doJump){
			Vector3 _horiz = new Vector3(dirTarget.x, 0, dirTarget.z);
			if (_horiz.magnitude > 0) { 
				Quaternion _rot = Quaternion.LookRotation(_horiz, Vector3.up); 
				myRotation = Quaternion.Slerp(myRotation, _rot, 0.2f);

				myBoid.rigidbody.transform.rotation = myRotation;
			}
		}

		myBoid.drawTargetLine = drawTargetLine;
	}
}
