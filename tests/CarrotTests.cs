using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CarrotTests
{
	CarrotPatch[] patches;

	public CarrotTests()
	{
		Game.Load("Level");
		patches = Game.Patches();
		// Two frames let the patches get their containers and blips and the hordes target them.
		Game.Run(2);
	}

	static int PatchBlips() { return Radar.instance.myBlips.Count(b => b.target.GetComponent<CarrotPatch>() != null); }

	[Fact]
	public void EachPatchIsWrappedOnceInAContainerWithARadarBlip()
	{
		CarrotManager manager = CarrotManager._this;
		// Managing an already managed patch must not list, wrap or blip it a second time.
		manager.ManagePatch(patches[0].gameObject);
		Game.Run(1);

		Assert.Equal(patches, manager.myCarrotPatches);
		Assert.Equal(3, manager.initialCarrotPatchesCount);
		Assert.Equal(3, PatchBlips());
		Assert.Equal("CarrotPatch", patches[0].transform.parent.gameObject.name);
		Assert.Same(manager.parent.transform, patches[0].transform.parent.parent);
		Assert.Equal(new Vector3(0, 0, 250), patches[1].transform.parent.position);
		Assert.InRange(manager.totalHealth, 99.9f, 100);
	}

	[Fact]
	public void APatchAtHealthZeroGoesWithItsContainerAndBlipButStillCountsInTheAverage()
	{
		GameObject container = patches[0].transform.parent.gameObject;
		patches[0].health = 0;
		patches[1].health = 50;
		Game.Run(2);

		Assert.True(container == null);
		Assert.Equal(new[] { patches[1], patches[2] }, CarrotManager._this.myCarrotPatches);
		Assert.Equal(2, PatchBlips());
		// Health 0, 50 and the untouched 100 average to 50, so the removed patch still counts in
		// the divisor of 3.
		Assert.InRange(CarrotManager._this.totalHealth, 49.9f, 50);
	}

	[Fact]
	public void GetNextFreeCarrotPatchGivesTheFirstUntargetedPatchElseATargetedOne()
	{
		// Once every patch is targeted, a targeted patch is still given rather than none.
		Assert.All(patches, p => Assert.True(p.isTargetted));
		Assert.Contains(MainLoop._this.GetNextFreeCarrotPatch(), patches);

		patches[1].isTargetted = false;
		Assert.Same(patches[1], MainLoop._this.GetNextFreeCarrotPatch());
	}

	[Fact]
	public void CarrotHealthShowsAnIconPerPatchWhoseFrameFollowsItsHealth()
	{
		CarrotHealth health = Game.Find<CarrotHealth>();
		patches[0].health = 80;
		patches[1].health = 60;
		patches[2].health = 20;
		Game.Run(1);

		Image[] icons = health.GetComponentsInChildren<Image>();
		Assert.Equal(3, icons.Length);
		// Health 80, 60 and 20 give frames 3, 2 and 0.
		Assert.Same(health.mySprites[3], icons[0].sprite);
		Assert.Same(health.mySprites[2], icons[1].sprite);
		Assert.Same(health.mySprites[0], icons[2].sprite);
	}
}
