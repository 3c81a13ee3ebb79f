using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HudTests
{
	public HudTests() { Game.Load("Level"); }

	[Fact]
	public void AKillIconStepsThroughItsFramesBeforeANewIconIsAdded()
	{
		Game.Run(1);
		BunnyDeathCount count = BunnyDeathCount.instance;
		List<Sprite> frames = count.myAnimationSprites;

		// The first call adds an icon at frame 0 and each later call advances it, so Count calls
		// end on one icon at its last frame.
		for (int i = 0; i < frames.Count; i++) { count.AddDeathCounter(); }
		Assert.Single(count.myDeathCounters);
		Assert.Same(frames[frames.Count - 1], count.myDeathCounters[0].myImage.sprite);

		count.AddDeathCounter();
		Assert.Equal(2, count.myDeathCounters.Count);
		Assert.Same(frames[0], count.myDeathCounters[1].myImage.sprite);
		Assert.Same(count.container.transform, count.myDeathCounters[1].mySprite.transform.parent);
	}

	[Fact]
	public void RadarBlipsSitAtAQuarterOfTheOffsetHeldOnTheRimAndColourInvadedPatchesRed()
	{
		// With two hordes the third patch stays uninvaded, so its blip keeps the default black.
		Game.Find<MainLoop>().nBunnyHordes = 2;
		Game.Run(2);
		CarrotPatch[] patches = Game.Patches();
		Vector3 plane = BiPlaneControl.instance.transform.position;
		Radar.RadarBlip near = Radar.instance.myBlips.Find(b => b.target == patches[0].gameObject);
		Radar.RadarBlip far = Radar.instance.myBlips.Find(b => b.target == patches[1].gameObject);
		Radar.RadarBlip free = Radar.instance.myBlips.Find(b => b.target == patches[2].gameObject);

		// Blips map world x and z to radar x and y at a quarter scale: a patch 200 east of the
		// plane sits 50 right of centre.
		Vector3 offset = (patches[0].transform.position - plane) / 4;
		Assert.Equal(offset.x, near.source.transform.localPosition.x, 3);
		Assert.Equal(offset.z, near.source.transform.localPosition.y, 3);
		// This patch is too far for the scale, so its blip is held 100 from centre in the same
		// direction.
		Vector3 rim = far.source.transform.localPosition;
		Assert.Equal(100, rim.magnitude, 3);
		Vector3 toFar = patches[1].transform.position - plane;
		Assert.True(Vector3.Angle(new Vector3(rim.x, 0, rim.y), new Vector3(toFar.x, 0, toFar.z)) < 0.1f);

		Assert.Equal(Color.red, near.myImage.color);
		Assert.Equal(Color.red, far.myImage.color);
		Assert.Equal(new Color(0, 0, 0, 1), free.myImage.color);
	}

	[Fact]
	public void TheCameraFollowsThePlaneOverTheGroundAndPullsTheDollyBackAboveTargetHeight()
	{
		Game.Run(10);
		OrbitCameraTarget orbit = OrbitCameraTarget.instance;
		Vector3 plane = BiPlaneControl.instance.transform.position;

		Assert.Equal(new Vector3(plane.x, 0, plane.z), orbit.transform.position);
		// With minZoom 10, the plane at 30 and targetHeight 20, the dolly sits at z -20.
		Assert.Equal(-(orbit.minZoom + plane.y - orbit.targetHeight), orbit.cameraDolly.localPosition.z, 3);
	}
}
