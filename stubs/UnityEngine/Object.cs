// Stand-in for the engine: its objects, game objects and components. A destroyed object equals
// null; Instantiate copies a game object with its children and its components' public fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastID;
		readonly int instanceID = ++lastID;
		internal bool destroyed;

		public string name { get; set; }

		public int GetInstanceID() { return instanceID; }

		public static T Instantiate<T>(T original) where T : Object
		{
			// Both Instantiate overloads cast to GameObject, so passing a component throws here.
			// This is unlike Unity, which clones the component's game object and returns the
			// copied component.
			return (T)(Object)Clone((GameObject)(Object)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Clone((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Every game object or component of type T in the scene.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject g in EngineHost.objects)
			{
				if (!g.inScene) { continue; }
				if (g is T) { found.Add((T)(Object)g); }
				found.AddRange(g.GetComponents<T>());
			}
			return found.ToArray();
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj != null) { EngineHost.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		}

		static GameObject Clone(GameObject original)
		{
			List<Component> copies = new List<Component>();
			GameObject copy = CloneTree(original, null, copies);
			copy.name = original.name + "(Clone)";
			foreach (Component c in copies) { EngineHost.Awake(c); }
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, List<Component> copies)
		{
			Transform from = original.transform;
			GameObject copy = new GameObject(original.name, from.GetType());
			copy.layer = original.layer;
			Transform to = copy.transform;
			to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
			if (from is RectTransform) { ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta; }
			if (parent != null) { to.Attach(parent); }
			foreach (Component c in original.components)
			{
				if (c is Transform) { continue; }
				Component n = (Component)Activator.CreateInstance(c.GetType());
				CopyFields(c, n);
				copy.Attach(n);
				copies.Add(n);
			}
			foreach (Transform child in from.children) { CloneTree(child.gameObject, to, copies); }
			return copy;
		}

		// The engine's own components keep all their state; scripts keep their public fields only.
		static void CopyFields(Component from, Component to)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && t.Assembly != typeof(Object).Assembly) { continue; }
					// References are copied as they are, so a field that points at an object
					// inside the cloned tree still points at the original. This is unlike Unity,
					// which remaps such references to the copies.
					object v = f.GetValue(from);
					if (v is Array) { v = ((Array)v).Clone(); }
					else if (v is IList && v.GetType().IsGenericType) { v = Activator.CreateInstance(v.GetType(), v); }
					f.SetValue(to, v);
				}
			}
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return instanceID; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;

		public Transform transform { get; private set; }
		public int layer { get; set; }

		/// <summary>
		/// A Transform type among components becomes the object's transform (a RectTransform for UI).
		/// </summary>
		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			Type transformType = Array.Find(components, c => typeof(Transform).IsAssignableFrom(c)) ?? typeof(Transform);
			transform = (Transform)Activator.CreateInstance(transformType);
			Attach(transform);
			EngineHost.objects.Add(this);
			foreach (Type c in components)
			{
				if (c != transformType) { AddComponent(c); }
			}
		}

		internal bool inScene
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.gameObject.isPrefab) { return false; }
				}
				return !destroyed;
			}
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			EngineHost.components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			EngineHost.Awake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T) { return (T)(object)c; }
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T) { found.Add((T)(object)c); }
			}
			return found.ToArray();
		}

		public T[] GetComponentsInParent<T>()
		{
			List<T> found = new List<T>();
			for (Transform t = transform; t != null; t = t.parent) { found.AddRange(t.gameObject.GetComponents<T>()); }
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children) { found.AddRange(child.gameObject.GetComponentsInChildren<T>()); }
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal bool started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className);
				if (t != null && typeof(ScriptableObject).IsAssignableFrom(t))
				{
					ScriptableObject o = (ScriptableObject)Activator.CreateInstance(t);
					EngineHost.Send(o, "Awake");
					return o;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Hides a field from the editor's inspector; the scripts put it on methods too.
	/// </summary>
	public class HideInInspector : Attribute
	{
	}
}
