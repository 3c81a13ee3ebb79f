// Stand-in for the engine: sound, art, rendering and terrain components. Nothing is drawn and no
// sound is played; each keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }

		/// <summary>
		/// Play and PlayOneShot do nothing in this stub, unlike Unity, which plays the clip.
		/// </summary>
		public void Play() { }

		public void PlayOneShot(AudioClip clip) { }
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public void SetTexture(string name, Texture value) { textures[name] = value; }

		public Texture GetTexture(string name)
		{
			Texture texture;
			return textures.TryGetValue(name, out texture) ? texture : null;
		}
	}

	public class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial { get; set; }

		/// <summary>
		/// The world box around the mesh of the MeshFilter beside it.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Bounds local = f != null && f.mesh != null ? f.mesh.bounds : new Bounds();
				Vector3 x = transform.TransformVector(new Vector3(local.size.x, 0, 0));
				Vector3 y = transform.TransformVector(new Vector3(0, local.size.y, 0));
				Vector3 z = transform.TransformVector(new Vector3(0, 0, local.size.z));
				Vector3 size = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
				return new Bounds(transform.TransformPoint(local.center), size);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }

		/// <summary>
		/// This stub keeps only the rect and drops the texture and pivot, which Unity's sprite
		/// keeps.
		/// </summary>
		public static Sprite Create(Texture texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.rect = rect;
			return sprite;
		}
	}

	public class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1;
		public float startSpeed { get; set; } = 5;
		public float startLifetime { get; set; } = 5;

		/// <summary>
		/// Clear and Play do nothing in this stub, unlike Unity's particle system, which removes or
		/// emits particles.
		/// </summary>
		public void Clear() { }

		public void Play() { }
	}

	public class Terrain : Behaviour
	{
		public float detailObjectDistance { get; set; }

		public static Terrain activeTerrain
		{
			get
			{
				List<Terrain> terrains = EngineHost.Live<Terrain>();
				return terrains.Count > 0 ? terrains[0] : null;
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}
}
