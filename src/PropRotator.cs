using UnityEngine;

/// <summary>
/// Spins the prop about its local z axis at PropSpeed degrees per second.
/// </summary>
public class PropRotator : MonoBehaviour {

	public float PropSpeed = 900f;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0f,0f,-PropSpeed*Time.deltaTime));
	}
}
