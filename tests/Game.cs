using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scenes and runs them with held input, as the example does.
/// </summary>
static class Game
{
	/// <summary>
	/// Scenes must be registered before the first Load.
	/// </summary>
	static Game() { Scenes.Register(); }

	public static void Load(string scene) { EngineHost.LoadScene(scene); }

	public static void Run(int frames, string axis = null, float value = 1)
	{
		// A fresh map each call releases any axis held by an earlier run.
		Dictionary<string, float> axes = new Dictionary<string, float>();
		if (axis != null) { axes[axis] = value; }
		EngineHost.SetInput(axes);
		EngineHost.Run(frames);
	}

	public static void Press(KeyCode key)
	{
		EngineHost.SetInput(new Dictionary<string, float>(), key);
		EngineHost.Run(1);
	}

	/// <summary>
	/// Throws when no object of the type exists.
	/// </summary>
	public static T Find<T>() where T : Object { return Object.FindObjectsOfType<T>()[0]; }

	public static GameObject[] Named(string name) { return Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).ToArray(); }

	public static CarrotPatch[] Patches() { return Object.FindObjectsOfType<CarrotPatch>(); }
}
