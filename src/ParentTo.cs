/*
 * Each frame copies the position and rotation of parentTo onto this object.
 */
using UnityEngine;

public class ParentTo : MonoBehaviour {

	public Transform parentTo;
	public Vector3 positionOffset;
	void Awake () {
	
	}

	
	void Update () {
		transform.position = parentTo.position;
		transform.rotation = parentTo.rotation;
			
	}
}
