/*
 * Builds each scene in code, with blank placeholder assets. Register names the two layers and
 * gives EngineHost one builder method per scene name. Splash, MainMenu and EndScreen each build a
 * full-screen image and store it in screen. MainMenu also stores its bar's image in loadingBar,
 * while Splash and EndScreen set loadingBar to null. Level creates the plane, bombs, bunnies,
 * camera, HUD and carrot patches and links them through fields. Level leaves screen and loadingBar
 * unchanged, and Program.Status reads them only outside Level. Objects built with Prefab are kept
 * out of the scene and serve as templates; Make and Child build live objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;

/// <summary>
/// The game's scenes, built in code with the plainest objects their scripts need and blank
/// placeholder art (empty textures and sprites, silent clips, unit meshes).
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Level puts the terrain on GroundLayer. The masks it passes to the bomb, the bunnies, the
	/// plane and the shadow are 1 &lt;&lt; 8 = 256, which selects only that layer.
	/// </summary>
	public const int GroundLayer = 8, ExplosionLayer = 9;

	// The full-screen image of the menu scenes and the menu's loading bar, for the status line.
	public static Image screen;
	/// <summary>
	/// Null in Splash and the end screens, so Status prints bar=0 there.
	/// </summary>
	public static Image loadingBar;

	public static void Register()
	{
		EngineHost.NameLayer(GroundLayer, "Ground");
		EngineHost.NameLayer(ExplosionLayer, "Explosion");
		EngineHost.RegisterScene("Splash", Splash);
		EngineHost.RegisterScene("MainMenu", MainMenu);
		EngineHost.RegisterScene("Level", Level);
		// Both end scenes use the same builder, so they differ only in the name they are loaded
		// under.
		EngineHost.RegisterScene("WinScreen", EndScreen);
		EngineHost.RegisterScene("LoseScreen", EndScreen);
	}

	public static void Splash()
	{
		loadingBar = null;
		// The image starts as transparent white (alpha 0), unlike BlackFade, which starts opaque.
		screen = ScreenImage("Splash", new Color(1, 1, 1, 0));
		SplashScreenFade fade = screen.gameObject.AddComponent<SplashScreenFade>();
		fade.nextSceneName = "MainMenu";
		fade.fadeInTime = 1;
		fade.displayTime = 2;
		fade.fadeOutTime = 1;
	}

	public static void MainMenu()
	{
		screen = BlackFade();
		FingerAnimator finger = Make("Finger", typeof(RectTransform), typeof(Image)).AddComponent<FingerAnimator>();
		finger.wagSpeed = 4;
		finger.wagOffset = 10;
		finger.scaleSpeed = 3;
		finger.scaleOffset = 0.1f;
		GameObject bar = Make("LoadingBar", typeof(RectTransform), typeof(Image));
		// The outer bar image is hidden. Only its FullProgressBar child is kept, and Status prints
		// that child's sizeDelta.y as bar.
		bar.GetComponent<Image>().enabled = false;
		loadingBar = Child(bar, "FullProgressBar", Vector3.zero, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		bar.AddComponent<levelSwitchLoadingbar>().fullProgressBar = loadingBar;
		// MenuButtons has no fields to set; it polls Submit and Escape in its own Update.
		Make("MenuButtons", typeof(MenuButtons));
	}

	public static void EndScreen()
	{
		loadingBar = null;
		screen = BlackFade();
		// The end screens point their timer back to MainMenu.
		Make("Timer").AddComponent<EndSceneTimerScript>().nextScene = "MainMenu";
	}

	public static void Level()
	{
		LayerMask ground = 1 << GroundLayer;
		Make("Terrain", typeof(Terrain), typeof(TerrainCollider), typeof(terrainDetail)).layer = GroundLayer;
		Transform spawnPoint = Make("SpawnPoint").transform;
		// The plane starts here, and BiPlaneControl and the camera rig get this same transform as
		// their spawnPoint.
		spawnPoint.position = new Vector3(0, 50, -200);

		// One crater prefab is shared by the bomb and the plane.
		GameObject crater = Prefab("Crater");
		GameObject explosion = Effect("Explosion", typeof(SphereCollider), typeof(ExplosionScript), typeof(ExplosionPhysicsForce));
		explosion.layer = ExplosionLayer;
		// The explosion uses a trigger collider on its own layer, so it is not part of the ground
		// mask.
		explosion.GetComponent<SphereCollider>().isTrigger = true;
		UnconventionalBomb bomb = Prefab("Bomb", typeof(Rigidbody), typeof(SphereCollider)).AddComponent<UnconventionalBomb>();
		bomb.explosionEffect = explosion;
		bomb.crater = crater;
		bomb.layermask = ground;
		bomb.ImpactSound = Clip("impact", 1);

		GameObject bunny = Prefab("Bunny", typeof(MeshFilter), typeof(MeshRenderer), typeof(SphereCollider), typeof(AudioSource), typeof(BunnyBoidBehaviour));
		// Gives the bunny a 1×1×1 mesh box, which its renderer's bounds are derived from.
		bunny.GetComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) };
		BunnyKillDetect kill = bunny.AddComponent<BunnyKillDetect>();
		kill.layermask = ground;
		kill.bloodSprayPrefab = Prefab("BloodSpray");
		kill.bloodSplatPrefabs = new[] { Prefab("BloodSplat") };
		kill.splatSounds = new[] { Clip("splat", 0.5f) };

		// The plane is a live object, unlike the prefabs above, and starts at the spawn point.
		GameObject plane = Make("BiPlane", typeof(Rigidbody), typeof(SphereCollider), typeof(AudioSource));
		plane.transform.position = spawnPoint.position;
		plane.GetComponent<Rigidbody>().mass = 100;
		// Gravity is off and rotation is frozen on the plane's body.
		plane.GetComponent<Rigidbody>().useGravity = false;
		plane.GetComponent<Rigidbody>().freezeRotation = true;
		plane.GetComponent<SphereCollider>().radius = 2;
		BiPlaneSounds sounds = plane.AddComponent<BiPlaneSounds>();
		sounds.engineStarupClip = Clip("startup", 3);
		sounds.engineSoundClip = Clip("engine", 1);
		sounds.planeCrash = Clip("crash", 2);
		BiPlaneControl control = plane.AddComponent<BiPlaneControl>();
		control.spawnPoint = spawnPoint;
		control.craterPrefab = crater;
		control.BiPlaneTextures = new[] { new Texture { name = "red" }, new Texture { name = "blue" } };
		control.model = Child(plane, "Model", Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer));
		control.model.GetComponent<MeshRenderer>().sharedMaterial = new Material();
		control.explosion = Effect("PlaneExplosion");
		// bomb.gameObject is the prefab built above, so bombPrefabs holds a template and not a
		// live object.
		control.bombPrefabs = new[] { bomb.gameObject };
		control.layermask = ground;
		// The wing tips sit 4 units on each side of the centre, 8 apart.
		control.wingTipLeftPos = Child(plane, "WingTipLeft", new Vector3(-4, 0, 0)).transform;
		control.wingTipRightPos = Child(plane, "WingTipRight", new Vector3(4, 0, 0)).transform;
		control.raycastLength = 8;
		control.Propplacement = Child(plane, "Propplacement", new Vector3(0, 0, 3)).transform;
		control.goForward = true;
		control.easePlane = true;
		// The propeller sits at the same local position as Propplacement, 3 units ahead.
		Child(plane, "Propeller", new Vector3(0, 0, 3), typeof(PropRotator));

		OrbitCameraTarget orbit = Make("CameraRig").AddComponent<OrbitCameraTarget>();
		orbit.targetTransform = plane.transform;
		orbit.spawnPoint = spawnPoint;
		// The camera dolly sits 505 units behind the rig's origin.
		orbit.cameraDolly = Child(orbit.gameObject, "CameraDolly", new Vector3(0, 0, -505), typeof(Camera)).transform;
		CorsairScript shadow = Make("Shadow").AddComponent<CorsairScript>();
		shadow.targetTransform = plane.transform;
		shadow.targetLayers = ground;
		Make("PlaneFollower").AddComponent<ParentTo>().parentTo = plane.transform;

		Radar radar = Make("Radar", typeof(RectTransform)).AddComponent<Radar>();
		((RectTransform)radar.transform).sizeDelta = new Vector2(260, 260);
		radar.blipPrefab_boid = Prefab("BoidBlip", typeof(RectTransform), typeof(Image));
		radar.blipPrefab_Carrot = Prefab("CarrotBlip", typeof(RectTransform), typeof(Image));
		BunnyDeathCount kills = Make("KillCount", typeof(RectTransform)).AddComponent<BunnyDeathCount>();
		kills.container = Child(kills.gameObject, "KillIcons", Vector3.zero, typeof(RectTransform));
		kills.myIcon = Prefab("KillIcon", typeof(RectTransform), typeof(Image));
		CarrotHealth health = Make("CarrotHealth", typeof(RectTransform)).AddComponent<CarrotHealth>();
		health.myIcon = Prefab("CarrotIcon", typeof(RectTransform), typeof(Image));
		// Five blank sprites for each counter: 64-pixel ones for kill icons and 128-pixel ones for
		// carrot health.
		for (int i = 0; i < 5; i++)
		{
			kills.myAnimationSprites.Add(Sprite(64));
			health.mySprites.Add(Sprite(128));
		}

		Make("BoidManager").AddComponent<BoidManager>().boidPrefab = bunny;
		// The patch is built live at the origin and then marked as a prefab. Marking it takes it
		// and its Carrots child out of the scene, so it serves only as CarrotManager's template.
		// The three patches after it are live.
		GameObject patchPrefab = CarrotPatch(Vector3.zero);
		EngineHost.MarkAsPrefab(patchPrefab);
		Make("CarrotManager").AddComponent<CarrotManager>().prefab = patchPrefab;
		CarrotPatch(new Vector3(-150, 0, 150));
		CarrotPatch(new Vector3(0, 0, 250));
		CarrotPatch(new Vector3(200, 0, 50));
		Make("MainLoop", typeof(MainLoop));
	}

	static GameObject CarrotPatch(Vector3 position)
	{
		GameObject patch = Make("CarrotPatch", typeof(CarrotPatch));
		GameObject carrots = Child(patch, "Carrots", Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer));
		// The carrots' mesh box is 25 × 1 × 35.
		carrots.GetComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(25, 1, 35)) };
		patch.transform.position = position;
		return patch;
	}

	static Image ScreenImage(string name, Color color)
	{
		GameObject g = Make(name, typeof(RectTransform), typeof(Image));
		((RectTransform)g.transform).sizeDelta = new Vector2(1920, 1080);
		Image image = g.GetComponent<Image>();
		image.sprite = Sprite(1080);
		image.color = color;
		return image;
	}

	static Image BlackFade()
	{
		// Opaque black, alpha 1.
		Image image = ScreenImage("BlackFade", new Color(0, 0, 0, 1));
		BlackFadeScript fade = image.gameObject.AddComponent<BlackFadeScript>();
		fade.fadeInTime = 1;
		fade.fadeOutTime = 1;
		return image;
	}

	// A particle effect: ParticleSystemMultiplier with a ParticleSystem child.
	static GameObject Effect(string name, params Type[] components)
	{
		// The given components go on a prefab root together with ParticleSystemMultiplier. A
		// Particles child carries the ParticleSystem, and since its parent is a prefab, the child
		// is out of the scene too.
		GameObject effect = Prefab(name, components);
		effect.AddComponent<ParticleSystemMultiplier>();
		Child(effect, "Particles", Vector3.zero, typeof(ParticleSystem));
		return effect;
	}

	/// <summary>
	/// The object is live at once: it is not marked, so FindObjectsOfType finds it.
	/// </summary>
	static GameObject Make(string name, params Type[] components) { return new GameObject(name, components); }

	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject prefab = new GameObject(name, components);
		// Marking it makes inScene false for it and for every object under it.
		EngineHost.MarkAsPrefab(prefab);
		return prefab;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
	{
		GameObject child = new GameObject(name, components);
		child.transform.SetParent(parent.transform);
		// The position is set after parenting, so it is relative to the parent.
		child.transform.localPosition = localPosition;
		return child;
	}

	/// <summary>
	/// A square sprite of size × size with a centred pivot over an empty texture.
	/// </summary>
	static Sprite Sprite(float size) { return UnityEngine.Sprite.Create(new Texture(), new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f)); }

	/// <summary>
	/// Mono at 44100 Hz. For example, Clip("startup", 3) gives 132300 samples, which the stub
	/// AudioClip turns into a length of 3 seconds.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }
}
