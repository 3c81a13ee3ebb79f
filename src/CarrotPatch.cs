/*
 * Tracks the flocks that target a carrot patch and wears down its health while their boids sit at
 * the target. AddFlock registers a flock once and points it at the parent's position. RemoveFlock
 * and Cleanup keep the list and isTargetted in step. Each physics step rebuilds eaters from boids
 * that have reached their target, taking 0.001 health per eater and never going below zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarrotPatch : MonoBehaviour {

	public bool isManaged = false;

	public bool isTargetted = false;				// is this a target for a boid flock?
	public bool isInvaded = false;				// is a boid flock currently invading?
	public List<BoidFlock> invadingFlocks = new List<BoidFlock>();
	public float health = 100;

	public List<GameObject> eaters = new List<GameObject>();

	public Bounds bounds = new Bounds();
	public Vector3 size = new Vector3(25,0,35);

	public void Cleanup(){
		//Check invadingFlocks
		for (int _i = invadingFlocks.Count, _n = 0; _n < _i; _n++)
		{
			// Stepping the index and count back after a removal keeps the next entry from being
			// skipped.
			if (invadingFlocks[_n] == null){ invadingFlocks.RemoveAt(_n); _n--; _i--; }
		}
		// Cleanup can only set isTargetted; clearing it happens in RemoveFlock.
		if (invadingFlocks.Count > 0) { isTargetted = true; }
	}

	public void AddFlock(BoidFlock flock){
		bool addFlock = true;
		foreach (BoidFlock f in invadingFlocks){
			// Flocks are matched by instance ID, so a flock already in the list is not added
			// again.
			if (addFlock && f.GetInstanceID() == flock.GetInstanceID()){ addFlock = false; }
		}
		if (addFlock) { invadingFlocks.Add(flock); flock.target = transform.parent.gameObject.transform.position; isTargetted = true; }
	}

	public void RemoveFlock(BoidFlock flock){
		invadingFlocks.Remove(flock); isTargetted = (invadingFlocks.Count > 0) ? true : false;
	}

	void Start () {
		//calculate bounds
		bounds = new Bounds(transform.position, Vector3.zero);
		Renderer[] _rs = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer _r in _rs){
			bounds.Encapsulate( _r.bounds );
		}
		size = bounds.size;
	}
	
	void Update () {
		// The patch asks CarrotManager to manage it every frame until isManaged is true.
		if (CarrotManager._this != null  && !isManaged){
			CarrotManager._this.ManagePatch(gameObject);
		}
	}

	void FixedUpdate() {
		eaters.Clear();
		Cleanup();
		foreach( BoidFlock b in invadingFlocks ){
			foreach( Boid t in b.boids ){
				if ( t != null && t.myGameObject != null && t.targetReached ){ 
					eaters.Add(t.myGameObject);
					health = Mathf.Max(0, health-0.001f);
				}
			}
		}
	}
}
