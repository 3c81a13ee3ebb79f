using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a scene as the engine would load it: the given objects beside the radar and the plane
/// that it follows.
/// </summary>
static class TestScene
{
	public static void Load(Action build)
	{
		EngineHost.RegisterScene("Test", () =>
		{
			GameObject radar = new GameObject("Radar", typeof(RectTransform));
			((RectTransform)radar.transform).sizeDelta = new Vector2(260, 260);
			Radar r = radar.AddComponent<Radar>();
			r.blipPrefab_boid = Prefab("BoidBlip", typeof(RectTransform), typeof(Image));
			r.blipPrefab_Carrot = Prefab("CarrotBlip", typeof(RectTransform), typeof(Image));
			new GameObject("Plane", typeof(Rigidbody), typeof(BiPlaneControl));
			build();
		});
		EngineHost.LoadScene("Test");
	}

	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		EngineHost.MarkAsPrefab(g);
		return g;
	}

	public static GameObject CarrotPatch(Vector3 position)
	{
		GameObject patch = new GameObject("Carrots", typeof(CarrotPatch));
		GameObject field = new GameObject("Field", typeof(MeshFilter), typeof(MeshRenderer));
		field.GetComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(25, 1, 35)) };
		field.transform.SetParent(patch.transform);
		patch.transform.position = position;
		return patch;
	}
}
