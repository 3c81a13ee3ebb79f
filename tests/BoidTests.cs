using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoidTests
{
	BoidManager manager;

	/// <summary>
	/// Each test loads the level afresh, so the manager is read only after the load.
	/// </summary>
	public BoidTests()
	{
		Game.Load("Level");
		manager = BoidManager._this;
	}

	[Fact]
	public void CreateBoidHoldsTheInstantiatedPrefabAndItsBehavioursPointAtTheBoid()
	{
		BoidFlock flock = manager.CreateFlock();
		Boid boid = manager.CreateBoid(manager.boidPrefab, new Vector3(5, 1, 5));
		flock.AddBoid(boid);

		Assert.Equal(new Vector3(5, 1, 5), boid.myGameObject.transform.position);
		Assert.Same(boid.myGameObject.transform, boid.myRenderGameObject.transform.parent);
		Assert.Equal("Boid.renderable", boid.myRenderGameObject.name);
		Assert.Same(boid, boid.myRenderGameObject.GetComponent<BoidBehaviour>().myBoid);
		Assert.Same(flock, boid.flock);
		Assert.Contains(boid, manager.boids);
		Assert.Contains(flock, manager.flocks);
	}

	[Fact]
	public void BoidsAndOffsetsStayIndexAligned()
	{
		BoidFlock flock = manager.CreateFlock();
		flock.targetSize = 10;
		List<Boid> boids = new List<Boid>();
		for (int i = 0; i < 3; i++)
		{
			boids.Add(manager.CreateBoid(manager.boidPrefab, Vector3.zero));
			flock.AddBoid(boids[i]);
		}
		// Adding boids[1] a second time must not leave a second entry after the removal below.
		flock.AddBoid(boids[1]);
		// The last boid's offset must move down to index 1 with its boid, and that boid's target
		// must follow it.
		Vector3 lastOffset = flock.offsets[2];

		flock.RemoveBoid(boids[1]);

		Assert.Equal(new[] { boids[0], boids[2] }, flock.boids);
		Assert.Equal(2, flock.offsets.Count);
		Assert.Equal(lastOffset, flock.offsets[1]);
		Assert.Equal(flock.target + lastOffset, boids[2].target);
	}

	[Fact]
	public void ABoidWhoseObjectIsDestroyedLeavesTheManagerAndItsFlock()
	{
		BoidFlock flock = manager.CreateFlock();
		Boid gone = manager.CreateBoid(manager.boidPrefab, Vector3.zero), kept = manager.CreateBoid(manager.boidPrefab, Vector3.zero);
		flock.AddBoid(gone);
		flock.AddBoid(kept);

		Object.Destroy(gone.myGameObject);
		// Destroy is deferred, so frames must run before the boid can leave the manager and flock.
		Game.Run(2);

		Assert.DoesNotContain(gone, manager.boids);
		Assert.Contains(kept, manager.boids);
		Assert.Equal(new[] { kept }, flock.boids);
	}

	[Fact]
	public void RemoveBoidKeepingTheRenderableKeepsTheCorpseButDropsItsBehaviour()
	{
		BoidFlock flock = manager.CreateFlock();
		Boid boid = manager.CreateBoid(manager.boidPrefab, Vector3.zero);
		flock.AddBoid(boid);

		manager.RemoveBoid(boid, true);
		Game.Run(2);

		// The destroyed boid compares equal to null, yet its fields stay readable, and the
		// renderable outlives it.
		Assert.True(boid == null);
		Assert.True(boid.myRenderGameObject != null);
		Assert.Null(boid.myRenderGameObject.GetComponent<BoidBehaviour>());
		Assert.Empty(flock.boids);
		Assert.DoesNotContain(boid, manager.boids);
	}
}
