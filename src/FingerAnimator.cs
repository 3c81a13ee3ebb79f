/*
 * Wags the object about its z axis and pulses its uniform scale with sine waves of time, mirroring
 * it on x when flipScale is set. For example, scaleOffset 0.1 swings the scale between 0.9 and
 * 1.1.
 */
using UnityEngine;

public class FingerAnimator : MonoBehaviour {

	public float wagSpeed, wagOffset, scaleSpeed, scaleOffset;
	public bool flipScale;

	// Update is called once per frame
	void Update () {
		transform.eulerAngles = new Vector3(0, 0, Mathf.Sin( Time.time * wagSpeed )*wagOffset);
		transform.localScale = Vector3.one + Vector3.one* Mathf.Sin( Time.time * scaleSpeed )*scaleOffset;
		if ( flipScale ){ transform.localScale = new Vector3( transform.localScale.x*-1, transform.localScale.y, transform.localScale.z ); }
	}
}
