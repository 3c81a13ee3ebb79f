using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CarrotTests
{
	CarrotManager manager;
	List<CarrotPatch> patches = new List<CarrotPatch>();

	public CarrotTests()
	{
		TestScene.Load(() =>
		{
			manager = new GameObject("CarrotManager").AddComponent<CarrotManager>();
			for (int i = 0; i < 3; i++) { patches.Add(TestScene.CarrotPatch(new Vector3(100 * i, 0, 50)).GetComponent<CarrotPatch>()); }
		});
		EngineHost.Run(2);
	}

	[Fact]
	public void EachPatchIsWrappedOnceInAContainerWithARadarBlip()
	{
		manager.ManagePatch(patches[0].gameObject);
		EngineHost.Run(1);

		Assert.Equal(patches, manager.myCarrotPatches);
		Assert.Equal(3, manager.initialCarrotPatchesCount);
		Assert.Equal(3, Radar.instance.myBlips.Count);
		Assert.Equal("CarrotPatch", patches[0].transform.parent.gameObject.name);
		Assert.Same(manager.parent.transform, patches[0].transform.parent.parent);
		Assert.Equal(new Vector3(100, 0, 50), patches[1].transform.parent.position);
		Assert.Equal(100, manager.totalHealth);
	}

	[Fact]
	public void APatchAtHealthZeroGoesWithItsContainerAndBlipButStillCountsInTheAverage()
	{
		GameObject container = patches[0].transform.parent.gameObject;
		patches[0].health = 0;
		patches[1].health = 50;
		EngineHost.Run(2);

		Assert.True(container == null);
		Assert.Equal(new[] { patches[1], patches[2] }, manager.myCarrotPatches);
		Assert.Equal(2, Radar.instance.myBlips.Count);
		Assert.Equal(50, manager.totalHealth, 3);
	}
}
