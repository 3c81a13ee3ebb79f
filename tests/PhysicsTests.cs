/*
 * Tests bunny movement, patch eating, bombs, explosions, plane crashes and the plane's shadow in
 * the "Level" scene. xUnit builds a new instance for each test, so the constructor loads the
 * scene, runs two steps and takes the plane and the first horde fresh every time. Tests then move
 * objects by hand, run steps and read state from the game's singletons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
	BiPlaneControl plane;
	MainLoop.BunnyHorde horde;

	public PhysicsTests()
	{
		Game.Load("Level");
		Game.Run(2);
		plane = BiPlaneControl.instance;
		horde = MainLoop._this.myBunnyHordes[0];
	}

	/// <summary>
	/// Distance is taken in the ground plane with y dropped, so a bunny in mid-hop is measured
	/// where it would land, and it is averaged over the whole horde.
	/// </summary>
	float MeanDistanceToPatch()
	{
		Vector3 patch = horde.targetPatch.transform.position;
		return horde.flock.boids.Average(b => Vector3.Distance(new Vector3(b.myGameObject.transform.position.x, 0, b.myGameObject.transform.position.z), patch));
	}

	// Drops a bomb from just above the ground and runs until it explodes.
	GameObject DropABomb()
	{
		// From a height of 3 the bomb reaches the ground well within the 200-step wait. If no
		// explosion clone appears by then, indexing the empty array throws and the test fails.
		plane.transform.position = new Vector3(300, 3, -300);
		Game.Run(1, "Fire1");
		for (int i = 0; i < 200 && Game.Named("Explosion(Clone)").Length == 0; i++) { Game.Run(1); }
		return Game.Named("Explosion(Clone)")[0];
	}

	[Fact]
	public void BunniesHopTowardTheirPatch()
	{
		Boid boid = horde.flock.boids[0];
		BunnyBoidBehaviour bunny = boid.myRenderGameObject.GetComponent<BunnyBoidBehaviour>();
		float before = MeanDistanceToPatch();
		string seen = "", last = "";
		for (int i = 0; i < 1000; i++)
		{
			Game.Run(1);
			// A body above y 1 is hopping. One still moving, or in state 1, keeps the previous
			// label. A stopped one is turning in state 0 and resting otherwise.
			string now = boid.myGameObject.transform.position.y > 1 ? "hop " : boid.rigidbody.velocity.magnitude > 0 || bunny.state == 1 ? last : bunny.state == 0 ? "turn " : "rest ";
			// Only changes are appended, so the string records transitions, and one full hop,
			// rest, turn, hop cycle must appear somewhere in it.
			if (now != last) { seen += now; }
			last = now;
		}

		Assert.Contains("hop rest turn hop ", seen);
		Assert.True(MeanDistanceToPatch() < before - 10);
	}

	[Fact]
	public void BunniesAtThePatchEatItUntilItGoesAndWithEveryPatchGoneTheLoseScreenLoads()
	{
		// With every boid already at its target, 50 steps must take the patch from full to between
		// 90 and 99.9 health, with the first boid listed as an eater.
		foreach (Boid b in BoidManager._this.boids) { b.myGameObject.transform.position = b.target; }
		Game.Run(50);
		Assert.InRange(horde.targetPatch.health, 90, 99.9f);
		Assert.Contains(horde.flock.boids[0].myGameObject, horde.targetPatch.eaters);

		// Waits up to 2000 steps for the first of three patches to go. The list must shrink
		// instead of keeping null entries for destroyed patches.
		for (int i = 0; i < 2000 && CarrotManager._this.myCarrotPatches.Count == 3; i++) { Game.Run(1); }
		Assert.True(CarrotManager._this.myCarrotPatches.Count < 3);
		Assert.True(CarrotManager._this.myCarrotPatches.Count(p => p == null) == 0);
		Game.Run(200);
		Assert.Equal("LoseScreen", Application.loadedLevelName);
	}

	[Fact]
	public void ABombExplodesOnTheTerrainAndKillsTheBunniesItReachesAndWithEveryHordeGoneTheWinScreenLoads()
	{
		GameObject explosion = DropABomb();
		Vector3 at = explosion.transform.position;
		// Single also requires that exactly one crater exists, at height 0.7 to three decimals.
		Assert.Equal(0.7f, Game.Named("Crater(Clone)").Single().transform.position.y, 3);
		Boid[] victims = horde.flock.boids.Take(3).ToArray();
		// The victims sit at x offsets -0.5, 0 and 0.5 and z offset 0.5 from the blast, all within
		// its collider.
		for (int i = 0; i < 3; i++) { victims[i].myGameObject.transform.position = at + new Vector3(i * 0.5f - 0.5f, 0, 0.5f); }
		float radius = explosion.GetComponent<SphereCollider>().radius;
		// The collider radius must grow within 10 steps, and during the next 15 steps some victim
		// must be thrown higher than 3.
		Game.Run(10);
		Assert.True(explosion.GetComponent<SphereCollider>().radius > radius);
		float top = 0;
		for (int i = 0; i < 15; i++)
		{
			Game.Run(1);
			top = Mathf.Max(top, victims.Max(v => v.myGameObject.transform.position.y));
		}
		Assert.True(top > 3);

		int score = plane.bunnyKillScore, icons = BunnyDeathCount.instance.myDeathCounters.Count;
		Assert.True(score >= 3);
		// Each icon holds up to five kills, and frameID is the last icon's count minus one. For
		// example, a score of 7 needs 2 icons with the last at frameID 1, since 5 × 1 + 1 + 1 = 7.
		Assert.Equal(score, 5 * (icons - 1) + BunnyDeathCount.instance.myDeathCounters[icons - 1].frameID + 1);
		foreach (Boid victim in victims)
		{
			Assert.DoesNotContain(victim, horde.flock.boids);
			Assert.DoesNotContain(Radar.instance.myBlips, b => b.target == victim.myRenderGameObject);
		}
		// A corpse still exists but is shrinking 240 steps later, and it is destroyed 30 steps
		// after that.
		Game.Run(240);
		Assert.True(victims[0].myGameObject != null);
		Assert.True(victims[0].myRenderGameObject.transform.localScale.x < 1);
		Game.Run(30);
		Assert.True(victims[0].myGameObject == null);

		// ToArray copies the list so removing boids does not change the collection being looped
		// over. With no boids left the win screen must load within 3 steps.
		foreach (Boid b in BoidManager._this.boids.ToArray()) { BoidManager._this.RemoveBoid(b); }
		Game.Run(3);
		Assert.Equal("WinScreen", Application.loadedLevelName);
	}

	[Fact]
	public void ACorpseHitByASecondBombIsNotCountedAgain()
	{
		Boid victim = horde.flock.boids[0];
		for (int bomb = 0; bomb < 2; bomb++)
		{
			// The wait lets the bomb delay pass before each drop. The cast truncates, so 0.5 /
			// 0.02 gives 25 steps.
			Game.Run((int)(plane.bombDelay / Time.deltaTime));
			victim.myGameObject.transform.position = DropABomb().transform.position;
			Game.Run(10);
		}

		// The second blast on the same corpse must leave the score at 1 and a single icon at frame
		// 0.
		Assert.Equal(1, plane.bunnyKillScore);
		Assert.Equal(0, BunnyDeathCount.instance.myDeathCounters.Single().frameID);
	}

	[Fact]
	public void ExplosionPhysicsForcePushesTheBodiesWithinReachAwayFromTheBlastEvenWithoutACrater()
	{
		plane.bombPrefabs[0].GetComponent<UnconventionalBomb>().crater = null;
		Boid near = horde.flock.boids[0], far = horde.flock.boids[1];
		BoidManager._this.RemoveBoid(near, true);
		BoidManager._this.RemoveBoid(far, true);
		Vector3 at = DropABomb().transform.position;
		// Near is 8 units along x and far is 12 along z. Near must gain +x velocity while far gets
		// none, so the push reaches past 8 but not 12.
		near.myGameObject.transform.position = at + new Vector3(8, 0, 0);
		far.myGameObject.transform.position = at + new Vector3(0, 0, 12);
		Game.Run(1);
		// Zeroing both velocities after one step discards motion from placement, and up to five
		// more steps are allowed for the push to show.
		near.rigidbody.velocity = far.rigidbody.velocity = Vector3.zero;
		for (int i = 0; i < 5 && near.rigidbody.velocity.magnitude == 0; i++) { Game.Run(1); }

		Assert.Empty(Game.Named("Crater(Clone)"));
		Assert.True(near.rigidbody.velocity.x > 0);
		Assert.Equal(0f, far.rigidbody.velocity.x);
		Assert.Equal(0f, far.rigidbody.velocity.z);
	}

	[Fact]
	public void ThePlaneFlownIntoTheGroundCrashesAndRespawnsFlying()
	{
		AudioSource audio = plane.GetComponent<AudioSource>();
		plane.transform.position = new Vector3(0, 15, 0);
		// Pitching down for 16 steps from height 15 drives the plane into the ground. The loop
		// then waits up to 300 steps for the crash clip.
		Game.Run(16, "Vertical");
		for (int i = 0; i < 300 && audio.clip.name != "crash"; i++) { Game.Run(1); }

		Assert.Equal("crash", audio.clip.name);
		Assert.Single(Game.Named("PlaneExplosion(Clone)"));
		Assert.Single(Game.Named("Crater(Clone)"));
		Assert.True(OrbitCameraTarget.instance.returnToSpawn);
		Vector3 nose = plane.transform.forward;
		// While crashed, pitch input must leave the nose unchanged.
		Game.Run(10, "Vertical");
		Assert.Equal(nose, plane.transform.forward);

		// The camera target is back at the spawn point within 100 steps. The plane is within 5
		// units of it 40 steps later, and its altitude must then hold to one decimal for 300
		// steps.
		Game.Run(100);
		Assert.Equal(plane.spawnPoint.position, OrbitCameraTarget.instance.transform.position);
		Game.Run(40);
		Assert.True(Vector3.Distance(plane.spawnPoint.position, plane.transform.position) < 5);
		Assert.Contains(plane.model.GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_MainTex"), plane.BiPlaneTextures);
		for (int i = 0; i < 300; i++)
		{
			Game.Run(1);
			Assert.Equal(plane.spawnPoint.position.y, plane.transform.position.y, 1);
		}
	}

	[Fact]
	public void NearTheGroundNoseDownInputIsCancelledAndASteepDiveIsPulledUp()
	{
		// At height 5, pitch-down input must leave the nose level to three decimals.
		plane.transform.position = new Vector3(0, 5, 0);
		Game.Run(5, "Vertical");
		Assert.Equal(0, plane.transform.forward.y, 3);

		// Starting 45 degrees nose down at height 7, one step lifts the nose above -0.5 and ten
		// more above -0.1. The unchanged startup clip shows no crash happened.
		plane.transform.position = new Vector3(0, 7, 0);
		plane.transform.forward = new Vector3(0, -1, 1);
		Game.Run(1, "Vertical");
		Assert.True(plane.transform.forward.y > -0.5f);
		Game.Run(10, "Vertical");
		Assert.True(plane.transform.forward.y > -0.1f);
		Assert.Equal("startup", plane.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void TheShadowStaysOnTheGroundUnderThePlane()
	{
		Game.Run(20, "Horizontal2");
		// The shadow is found by its CorsairScript component. It must sit at the plane's x and z
		// on y 0, facing the plane's flattened heading within 0.1 degrees.
		Transform shadow = Game.Find<CorsairScript>().transform;
		Vector3 p = plane.transform.position, nose = plane.transform.forward;

		Assert.Equal(new Vector3(p.x, 0, p.z), shadow.position);
		Assert.True(Vector3.Angle(new Vector3(nose.x, 0, nose.z), shadow.forward) < 0.1f);
	}
}
