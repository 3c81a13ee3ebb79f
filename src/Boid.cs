/*
 * One flock member as a ScriptableObject that creates its own GameObject with a gravity-driven
 * Rigidbody and SphereCollider in Awake. SetMyRenderGameObject parents a visual under that object,
 * sizes the collider from the mesh and links the BoidBehaviour components found on it. Each Update
 * recomputes the vector to target and whether the target is horizontally within targetRange. It
 * then lets each behaviour set force and applies that force as an impulse.
 */
using UnityEngine;

public class Boid : ScriptableObject  
{
	public GameObject myGameObject;
	public Rigidbody rigidbody;
    public SphereCollider collider;
	public GameObject myRenderGameObject;
	public BoidFlock flock;
    public BoidBehaviour[] behaviours;
    public Vector3 target = new Vector3(0,0,0);
	public Vector3 deltaToTarget = new Vector3(0,0,1);
	public Vector3 force = new Vector3(0,0,1);
	public bool targetReached;
	public bool drawTargetLine;
	public float size = 1.0f;
	public float targetRange = 1;
    
    [HideInInspector]
    public void Awake () 
	{
        behaviours = new BoidBehaviour[0];

        myGameObject = new GameObject();
        myGameObject.name = "Boid";
        myGameObject.transform.position = new Vector3(0, 1, 0);

        rigidbody = myGameObject.AddComponent<Rigidbody>();
        rigidbody.useGravity = true;
        rigidbody.mass = 1;
        rigidbody.drag = 0;
        rigidbody.freezeRotation = true;

        collider = myGameObject.AddComponent<SphereCollider>();
    }

    public void SetMyRenderGameObject(GameObject renderable)
    {
		// Unity's object-to-bool test is false for null or destroyed objects, and that case falls
		// back to a unit-size collider with no behaviours.
		if (renderable)
		{
			myRenderGameObject = renderable;
			
			Transform myTransform = myRenderGameObject.transform;
			Mesh myMesh = myRenderGameObject.GetComponent<MeshFilter>().mesh;
			
			Vector3 myScale = myTransform.localScale;
			Vector3 myRenderSize = myMesh.bounds.size;
			myScale.x *= myRenderSize.x;
			myScale.y *= myRenderSize.y;
			myScale.z *= myRenderSize.z;
			
			// Uses the scaled mesh bounds diagonal. For example, a unit cube at scale 1 gives √3 ×
			// 0.6 ≈ 1.04, so the collider radius is about 0.52.
			size = myScale.magnitude * 0.6f;
			collider.center = myTransform.TransformVector(myMesh.bounds.center);
			collider.radius = size * 0.5f;
			
			myRenderGameObject.transform.parent = myGameObject.transform;
	        myRenderGameObject.transform.localPosition = myTransform.position;
	        myRenderGameObject.layer = myGameObject.layer;
	        behaviours = myRenderGameObject.GetComponents<BoidBehaviour>();
	        foreach (BoidBehaviour behaviour in behaviours){ behaviour.myBoid = this; }
		}
		else {
			myRenderGameObject = null;
			size = 1;
			behaviours = new BoidBehaviour[0];
			collider.center = Vector3.zero;
			collider.radius = size * 0.5f;
		}
    }

	public void Update () 
	{
		// Once its GameObject is gone, the Boid destroys itself and skips the update.
		if (myGameObject == null){ Destroy(this); return; }

		deltaToTarget = target - myGameObject.transform.position;
		force = deltaToTarget.normalized;
		
		Vector3 _deltaHoriz = deltaToTarget;
		// Height is ignored, so a target above or below still counts as reached.
		_deltaHoriz.y *= 0;
		targetReached = (_deltaHoriz.magnitude < targetRange) ? true : false;

        if (behaviours.Length > 0) 
		{
            foreach (BoidBehaviour behaviour in behaviours) 
			{
                behaviour.ApplyBehaviour();

                // Rechecked after each behaviour because a behaviour's call can leave the
                // GameObject gone, and then the update stops.
                if (myGameObject != null){
                	rigidbody.AddForce(force * behaviour.forceMultiplier, ForceMode.Impulse);
             	}
            	else {
            		return;
            	}
            }
        }
        else 
		{
            rigidbody.AddForce(force, ForceMode.Impulse);
            rigidbody.transform.LookAt(target, Vector3.up);
        }
	}
}
