using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoidTests
{
	BoidManager manager;
	GameObject prefab;

	public BoidTests()
	{
		TestScene.Load(() =>
		{
			manager = new GameObject("BoidManager").AddComponent<BoidManager>();
			prefab = TestScene.Prefab("Bunny", typeof(MeshFilter), typeof(BoidBehaviour));
			prefab.GetComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
		});
	}

	[Fact]
	public void CreateBoidHoldsTheInstantiatedPrefabAndItsBehavioursPointAtTheBoid()
	{
		BoidFlock flock = manager.CreateFlock();
		Boid boid = manager.CreateBoid(prefab, new Vector3(5, 1, 5));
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
			boids.Add(manager.CreateBoid(prefab, Vector3.zero));
			flock.AddBoid(boids[i]);
		}
		flock.AddBoid(boids[1]);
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
		Boid gone = manager.CreateBoid(prefab, Vector3.zero), kept = manager.CreateBoid(prefab, Vector3.zero);
		flock.AddBoid(gone);
		flock.AddBoid(kept);

		Object.Destroy(gone.myGameObject);
		EngineHost.Run(2);

		Assert.Equal(new[] { kept }, manager.boids);
		Assert.Equal(new[] { kept }, flock.boids);
	}

	[Fact]
	public void RemoveBoidKeepingTheRenderableKeepsTheCorpseButDropsItsBehaviour()
	{
		BoidFlock flock = manager.CreateFlock();
		Boid boid = manager.CreateBoid(prefab, Vector3.zero);
		flock.AddBoid(boid);

		manager.RemoveBoid(boid, true);
		EngineHost.Run(2);

		Assert.True(boid == null);
		Assert.True(boid.myRenderGameObject != null);
		Assert.Null(boid.myRenderGameObject.GetComponent<BoidBehaviour>());
		Assert.Empty(flock.boids);
		Assert.Empty(manager.boids);
	}
}
