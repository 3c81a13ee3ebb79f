// Stand-in for the engine: rigidbodies, colliders, layers and plain physics (gravity, drag and
// impulses on rigidbodies, spheres and flat ground; no rotation from forces and no touches between
// two moving bodies).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public struct Ray
	{
		internal Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
	}

	public struct LayerMask
	{
		// The engine's built-in layers; the host names the project's own.
		internal static readonly Dictionary<string, int> names = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		public int value;

		public static int NameToLayer(string layerName)
		{
			int layer;
			return names.TryGetValue(layerName, out layer) ? layer : -1;
		}

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { LayerMask m; m.value = value; return m; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }

		/// <summary>
		/// Pushes away from the explosion, falling off linearly to zero at its radius; as in the
		/// engine, the push comes from upwardsModifier below the explosion.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			float distance = Vector3.Distance(transform.position, explosionPosition);
			if (distance > explosionRadius) { return; }
			Vector3 away = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(away * explosionForce * (1 - distance / explosionRadius), mode);
		}
	}

	public abstract class Collider : Component
	{
		public bool isTrigger { get; set; }

		/// <summary>
		/// How deep a sphere reaches into this collider (touching from 0), with the touching point
		/// and the normal pointing from this collider to the sphere.
		/// </summary>
		internal abstract float Depth(Vector3 center, float radius, out Vector3 point, out Vector3 normal);

		internal abstract bool Raycast(Ray ray, out float distance, out Vector3 normal);

		internal bool Overlaps(Collider other)
		{
			Vector3 point, normal;
			SphereCollider sphere = other as SphereCollider ?? this as SphereCollider;
			Collider rest = sphere == other ? this : other;
			return sphere != null && rest.Depth(sphere.worldCenter, sphere.worldRadius, out point, out normal) >= 0;
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) { return r; }
				}
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }

		internal float worldRadius
		{
			get
			{
				float scale = Math.Max(transform.TransformVector(Vector3.right).magnitude, Math.Max(transform.TransformVector(Vector3.up).magnitude, transform.TransformVector(Vector3.forward).magnitude));
				return radius * scale;
			}
		}

		internal override float Depth(Vector3 c, float r, out Vector3 point, out Vector3 normal)
		{
			Vector3 d = c - worldCenter;
			normal = d.magnitude > 1e-5f ? d.normalized : Vector3.up;
			point = worldCenter + normal * worldRadius;
			return worldRadius + r - d.magnitude;
		}

		internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 o = ray.origin - worldCenter;
			float b = Vector3.Dot(o, ray.direction), disc = b * b - Vector3.Dot(o, o) + worldRadius * worldRadius;
			distance = disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
			normal = (o + ray.direction * distance).normalized;
			return distance >= 0;
		}
	}

	/// <summary>
	/// Flat ground at its object's height: the blank stand-in of a height map.
	/// </summary>
	public class TerrainCollider : Collider
	{
		internal override float Depth(Vector3 c, float r, out Vector3 point, out Vector3 normal)
		{
			float ground = transform.position.y;
			point = new Vector3(c.x, ground, c.z);
			normal = Vector3.up;
			return ground - (c.y - r);
		}

		internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
		{
			distance = ray.direction.y < 0 ? (ray.origin.y - transform.position.y) / -ray.direction.y : -1;
			normal = Vector3.up;
			return distance >= 0;
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			bool found = false;
			foreach (Collider c in EngineHost.Live<Collider>())
			{
				float distance;
				Vector3 normal;
				if ((1 << c.gameObject.layer & layerMask) != 0 && c.Raycast(ray, out distance, out normal) && distance <= nearest)
				{
					nearest = distance;
					hitInfo.point = ray.origin + ray.direction * distance;
					hitInfo.normal = normal;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		/// <summary>
		/// Every layer is tested here; Unity's overload without a mask skips the Ignore Raycast
		/// layer.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			Vector3 point, normal;
			return EngineHost.Live<Collider>().FindAll(c => c.Depth(position, radius, out point, out normal) >= 0).ToArray();
		}

		/// <summary>
		/// One step: moves the bodies, pushes them out of the colliders that have no body, and sends
		/// OnCollisionEnter and OnTriggerEnter on the first step of a touch.
		/// </summary>
		internal static void Simulate()
		{
			List<Collider> colliders = EngineHost.Live<Collider>();
			Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in colliders) { bodyOf[c] = c.attachedRigidbody; }
			List<Collider> fixedColliders = colliders.FindAll(c => bodyOf[c] == null && !c.isTrigger);
			HashSet<KeyValuePair<Collider, Collider>> before = touching;
			touching = new HashSet<KeyValuePair<Collider, Collider>>();
			List<Action> enters = new List<Action>();
			foreach (Rigidbody body in EngineHost.Live<Rigidbody>())
			{
				if (body.useGravity) { body.velocity += gravity * Time.fixedDeltaTime; }
				body.velocity *= Math.Max(0, 1 - body.drag * Time.fixedDeltaTime);
				body.transform.position += body.velocity * Time.fixedDeltaTime;
			}
			foreach (Collider c in colliders)
			{
				Rigidbody body = bodyOf[c];
				SphereCollider sphere = c as SphereCollider;
				if (c.isTrigger)
				{
					foreach (Collider other in colliders)
					{
						if (other != c && (body != null || bodyOf[other] != null) && body != bodyOf[other] && c.Overlaps(other) && Touches(c, other, before))
						{
							enters.Add(() => { Send(c.gameObject, "OnTriggerEnter", other); Send(other.gameObject, "OnTriggerEnter", c); });
						}
					}
				}
				else if (body != null && sphere != null)
				{
					foreach (Collider other in fixedColliders)
					{
						Vector3 point, normal;
						float depth = other.Depth(sphere.worldCenter, sphere.worldRadius, out point, out normal);
						if (depth < -1e-4f) { continue; }
						body.transform.position += normal * Math.Max(0, depth);
						// Only the velocity out along the normal is kept, so a body landing on the
						// ground stops dead; in Unity it would keep sliding or rolling as friction
						// allows.
						body.velocity = normal * Math.Max(0, Vector3.Dot(body.velocity, normal));
						// Only the first step of a touch is reported; Unity also sends Stay and
						// Exit messages, which never come here.
						if (Touches(c, other, before))
						{
							enters.Add(() => { Send(body.gameObject, "OnCollisionEnter", Touch(other.gameObject, point, normal)); Send(other.gameObject, "OnCollisionEnter", Touch(body.gameObject, point, -normal)); });
						}
					}
				}
			}
			foreach (Action enter in enters) { enter(); }
		}

		// Notes the touch, and says whether it is new since the last step.
		static bool Touches(Collider c, Collider other, HashSet<KeyValuePair<Collider, Collider>> before)
		{
			KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(c, other);
			touching.Add(pair);
			return !before.Contains(pair);
		}

		static Collision Touch(GameObject other, Vector3 point, Vector3 normal)
		{
			Collision collision = new Collision();
			collision.gameObject = other;
			collision.contacts = new[] { new ContactPoint { point = point, normal = normal } };
			return collision;
		}

		static void Send(GameObject g, string message, object argument)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (c is MonoBehaviour) { EngineHost.Send(c, message, argument); }
			}
		}
	}
}
