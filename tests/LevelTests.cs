using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	public LevelTests() { Game.Load("Level"); }

	[Fact]
	public void TheFirstFramesSpawnTheHordesAwayFromTheirPatchesWithBlipsAndHealthIcons()
	{
		Game.Run(2);
		MainLoop loop = MainLoop._this;

		Assert.Equal(loop.nBunnyHordes, loop.myBunnyHordes.Count);
		// One horde per patch, in the order the patches are found.
		Assert.Equal(Game.Patches(), loop.myBunnyHordes.Select(h => h.targetPatch));
		foreach (MainLoop.BunnyHorde horde in loop.myBunnyHordes)
		{
			Assert.Equal(loop.nBunniesPerHorde, horde.flock.boids.Count);
			Assert.Contains(horde.flock, horde.targetPatch.invadingFlocks);
			// Each boid aims at the flock target plus its own offset.
			Assert.Equal(horde.flock.target + horde.flock.offsets[1], horde.flock.boids[1].target);
			Vector3 center = Vector3.zero;
			foreach (Boid b in horde.flock.boids) { center += b.myGameObject.transform.position / horde.flock.boids.Count; }
			// Bunnies spawn spread around spawnDistance from their patch, within 30 either way.
			Assert.InRange(Vector3.Distance(center, horde.targetPatch.transform.position), loop.spawnDistance - 30, loop.spawnDistance + 30);
		}
		Assert.Equal(3 * loop.nBunniesPerHorde, BoidManager._this.boids.Count);
		// One blip per bunny plus one per patch: 5 bunnies per horde give 18.
		Assert.Equal(3 * loop.nBunniesPerHorde + 3, Radar.instance.myBlips.Count);
		Assert.Equal(3, Game.Find<CarrotHealth>().GetComponentsInChildren<UnityEngine.UI.Image>().Length);
	}

	[Fact]
	public void TheTerrainDetailDistanceIsTheDesiredOneAndIsSetBackBeforeEachRender()
	{
		Game.Run(1);
		terrainDetail detail = Game.Find<terrainDetail>();
		Assert.Equal(detail.desiredTerrainDetail, Terrain.activeTerrain.detailObjectDistance);

		// A change made elsewhere must be undone by the next frame.
		Terrain.activeTerrain.detailObjectDistance = 80;
		Game.Run(1);
		Assert.Equal(detail.desiredTerrainDetail, Terrain.activeTerrain.detailObjectDistance);
	}

	[Fact]
	public void TheEngineSoundStartsWithTheStartupClipThenLoopsTheEngineClip()
	{
		Game.Run(1);
		AudioSource audio = BiPlaneControl.instance.GetComponent<AudioSource>();
		BiPlaneSounds sounds = BiPlaneControl.instance.GetComponent<BiPlaneSounds>();
		Assert.Same(sounds.engineStarupClip, audio.clip);

		// The engine clip takes over about half a second before the startup clip ends: a 3 s clip
		// at 0.02 s per frame gives 127 frames, 2 of them as margin.
		Game.Run((int)((sounds.engineStarupClip.length - 0.5f) / Time.deltaTime) + 2);
		Assert.Same(sounds.engineSoundClip, audio.clip);
		Assert.True(audio.loop);
	}

	[Fact]
	public void Fire1DropsABombAtThePlaneAndNoOtherUntilTheBombDelayHasPassed()
	{
		BiPlaneControl plane = BiPlaneControl.instance;
		Game.Run(1, "Fire1");
		Assert.Single(Game.Named("Bomb(Clone)"));
		Assert.Equal(plane.transform.position, Game.Named("Bomb(Clone)")[0].transform.position);

		// Two frames short of the delay, counting the first drop's frame, so no second bomb yet;
		// the next 3 frames cross it.
		Game.Run((int)(plane.bombDelay / Time.deltaTime) - 2, "Fire1");
		Assert.Single(Game.Named("Bomb(Clone)"));
		Game.Run(3, "Fire1");
		Assert.Equal(2, Game.Named("Bomb(Clone)").Length);
	}
}
