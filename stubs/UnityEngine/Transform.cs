// Stand-in for the engine: a transform keeps local position, rotation and scale under its parent;
// world values follow from the parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { Self }

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		internal Quaternion localRotation = Quaternion.identity;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		// Setting parent keeps the world position and rotation.
		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		/// <summary>
		/// Unlike Unity, which with world position kept also adjusts local scale, this keeps only
		/// world position and rotation; local scale stays unchanged.
		/// </summary>
		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Attach(p);
			position = pos;
			rotation = rot;
		}

		internal void Attach(Transform p)
		{
			if (_parent != null) { _parent.children.Remove(this); }
			_parent = p;
			if (p != null) { p.children.Add(this); }
		}

		public Vector3 position
		{
			get { return _parent != null ? _parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return _parent != null ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value, Vector3.up); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		public Vector3 TransformVector(Vector3 v)
		{
			for (Transform t = this; t != null; t = t._parent) { v = t.localRotation * Vector3.Scale(v, t.localScale); }
			return v;
		}

		internal Vector3 TransformPoint(Vector3 p) { return position + TransformVector(p); }

		Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null) { p = _parent.InverseTransformPoint(p); }
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
	}

	/// <summary>
	/// A UI object's transform; its rect is sizeDelta wide and high, and anchoredPosition3D is its
	/// local position.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		/// <summary>
		/// Unity derives rect from anchors and pivot; here the pivot is always the centre.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

		public Vector3 anchoredPosition3D { set { localPosition = value; } }
	}
}
