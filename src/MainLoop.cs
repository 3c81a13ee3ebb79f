/*
 * Runs a round. Once both managers exist it spawns the bunny hordes, each a boid flock sent at a
 * carrot patch, and from then on checks every frame for loss, win and dead hordes. InitializeScene
 * retries each frame until BoidManager and CarrotManager have set their static instances. A horde
 * with no boids left is dead and is removed with its flock. The round is lost when total carrot
 * health reaches zero and won when no hordes remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainLoop : MonoBehaviour {

	public int nBunnyHordes = 3;
	public int nBunniesPerHorde = 100;
	public float spawnSpread = 100;
	public float spawnDistance = 100;

	


	public static MainLoop _this = null;
	private bool sceneInitialized;

	public List<BunnyHorde> myBunnyHordes = new List<BunnyHorde>();

	//make sure to remove dead Bunnies, dead carrots etc.
	public void Cleanup() {

		for(int i=0; i<myBunnyHordes.Count; i++) {

			BunnyHorde bh = myBunnyHordes[i];
			if(bh != null) {
				bh.Update();
				if(bh.isDead) {
					RemoveBunnyHorde(bh);
					i--;
				}
			} else {
				myBunnyHordes.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// The horde gets the next free patch right away, so CreateHorde must build the flock first.
	/// </summary>
	public BunnyHorde CreateBunnyHorde(int n, Vector3 pos, float spread) {
		BunnyHorde bh = new BunnyHorde();

		myBunnyHordes.Add(bh);

		bh.CreateHorde(n, pos, spread);
		bh.SetTargetCarrotPatch(GetNextFreeCarrotPatch());

		return bh;
	}

	public void RemoveBunnyHorde(BunnyHorde bh) {
		if(BoidManager._this != null)
		{
			if(bh.flock != null)
				BoidManager._this.RemoveFlock(bh.flock);

			myBunnyHordes.Remove(bh);
		}
	}

	/// <summary>
	/// Returns the first patch not yet targeted, or a random patch when all are targeted, and null
	/// when there is no carrot manager.
	/// </summary>
	public CarrotPatch GetNextFreeCarrotPatch() {
		if(CarrotManager._this == null)
		{
			return null;
		}
		CarrotPatch ret = null;
		int idx = -1;
		foreach(CarrotPatch patch in CarrotManager._this.myCarrotPatches)
		{
			if(ret == null)
			{
				idx++;
				if(!patch.isTargetted)
				{
					ret = patch;
				}
			}
		}

		int n = CarrotManager._this.myCarrotPatches.Count;
		if(ret == null)
		{
			int r = Random.Range (0,n);
			r = Mathf.Min(r,n-1);
			ret = CarrotManager._this.myCarrotPatches[r];
		}
		return ret;
	}

	private void InitializeScene()
	{
		if(BoidManager._this == null)
			return;
		if(CarrotManager._this == null)
			return;

		sceneInitialized = true;
		for(int i=0; i<nBunnyHordes; i++)
		{
			CarrotPatch targetPatch = GetNextFreeCarrotPatch();

			Vector2 offset = Random.insideUnitCircle;
			// Blends a random horizontal direction with the direction from the world origin to the
			// patch, so hordes lean toward the patch's far side. Example: patch at (100,0,0) and
			// random direction (0,0,1) give about (0.71,0,0.71).
			Vector3 center = Vector3.Normalize(Vector3.Normalize(new Vector3(offset.x, 0, offset.y)) + targetPatch.transform.position.normalized);
			center = targetPatch.transform.position + center * spawnDistance;

			BunnyHorde bh = CreateBunnyHorde(nBunniesPerHorde, center, spawnSpread);
			// Only SetTargetCarrotPatch marks a patch targeted, so CreateBunnyHorde normally picks
			// this same patch and the call does nothing; it switches only when the random fallback
			// chose another.
			bh.SetTargetCarrotPatch(targetPatch);
		}
	}

	// Use this for initialization
	void Start () {

		_this = this;
		sceneInitialized = false;

	}
	
	// Update is called once per frame
	void Update () {

		if(!sceneInitialized)
		{
			InitializeScene();
		} else
		{
			if(CarrotManager._this != null)
			{
				if(CarrotManager._this.totalHealth <= 0f) 
				{
					Application.LoadLevel("LoseScreen");
				}
			}

			// Checked before Cleanup, so a horde that dies this frame ends the round on the next
			// frame.
			if(myBunnyHordes.Count <= 0)
			{
				Application.LoadLevel("WinScreen");
			}

			Cleanup();
		}	
	}

	/// <summary>
	/// Ties one flock to the carrot patch it heads for; MainLoop.Cleanup calls its Update each
	/// frame.
	/// </summary>
	public class BunnyHorde {

		public BoidFlock flock;
		public int initialCount;
		public CarrotPatch targetPatch;
		public bool isDead;
		public float health = 100f;

		/// <summary>
		/// Scatters n boids uniformly inside a circle of radius spread around pos.
		/// </summary>
		public void CreateHorde(int n, Vector3 pos, float spread) {

			initialCount = n;

			flock = BoidManager._this.CreateFlock();
			for(int i=0; i<n; i++) {
				Vector2 center = Random.insideUnitCircle * spread;
				Vector3 circlePos = pos + new Vector3(center.x, 0, center.y);
				Boid newBoid = BoidManager._this.CreateBoid(BoidManager._this.boidPrefab, circlePos);
				flock.AddBoid(newBoid);
				newBoid.flock = flock;
			}
		}

		/// <summary>
		/// Redraws the offsets, refreshes flock data, then reassigns each boid's target around the
		/// flock target.
		/// </summary>
		public void UpdateTargetPositions()
		{
			flock.RandomizeOffsets();
			flock.UpdateFlockData();
			flock.targetSize = 30f;
			flock.UpdateFlockTargets();
		}

		/// <summary>
		/// Moving to a different patch unregisters the flock from the old one first. A null target
		/// only clears the reference and leaves the old patch's registration and flag unchanged.
		/// </summary>
		public void SetTargetCarrotPatch(CarrotPatch target)
		{
			if(target != null)
			{
				if(targetPatch != null)
				{
					if(target.GetInstanceID() != targetPatch.GetInstanceID())
					{
						targetPatch.RemoveFlock(flock);

						targetPatch = target;
						targetPatch.AddFlock(flock);
						targetPatch.isTargetted = true;
						UpdateTargetPositions();
					}
				}
				else
				{
					targetPatch = target;
					targetPatch.AddFlock(flock);
					targetPatch.isTargetted = true;
					UpdateTargetPositions();
				}
			}
			else if(targetPatch != null)
			{
				targetPatch = null;
			}
		}

		public void Update()
		{
			if(flock != null)
			{
				// The fraction of the horde's boids still alive.
				health = (float)flock.boids.Count / initialCount;
				// Example: 25 of 100 boids left gives health 0.25; zero boids marks the horde
				// dead.
				isDead = flock.boids.Count > 0 ? false : true;

				// Without a target the horde asks for a new patch. If no patches remain, boids
				// that reached their target get a new point within 10 units of the flock target,
				// so the horde mills around it.
				if(!isDead && targetPatch == null)
				{
					if(CarrotManager._this.myCarrotPatches.Count > 0)
					{
						CarrotPatch newTarget = MainLoop._this.GetNextFreeCarrotPatch();
						if(newTarget != null)
						{
							SetTargetCarrotPatch(newTarget);
						}
					} 
					else
					{
						foreach(Boid b in flock.boids) {
							if(b.targetReached) {
								Vector2 offset = Random.insideUnitCircle * 10f;
								b.target = flock.target + new Vector3(offset.x, 0f, offset.y);
							}
						}
					}


				}

			}
			else
			{
				health = 0;
				isDead = true;
			}
		}
	}
}
