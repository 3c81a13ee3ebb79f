using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the engine's part of running the game: starts at "Splash" (or the scene named by the first
/// argument), then reads lines "frames [Axis=value ...] [Key ...]", holds that input for that many
/// frames and prints one status line. A word without "=" is a key if the engine names it, else an
/// axis at 1 ("Fire1", "Submit").
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		EngineHost.LoadScene(args.Length > 0 ? args[0] : "Splash");
		string line;
		while (!EngineHost.hasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			int frames;
			if (words.Length == 0 || !int.TryParse(words[0], out frames))
			{
				Console.WriteLine("expected: <frames> [Axis=value ...] [Key ...]");
				continue;
			}
			Dictionary<string, float> axes = new Dictionary<string, float>();
			List<KeyCode> keys = new List<KeyCode>();
			for (int i = 1; i < words.Length; i++)
			{
				string[] axis = words[i].Split('=');
				KeyCode key;
				if (axis.Length == 2) { axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture); }
				else if (Enum.TryParse(words[i], out key)) { keys.Add(key); }
				else { axes[words[i]] = 1; }
			}
			EngineHost.SetInput(axes, keys.ToArray());
			EngineHost.Run(frames);
			Console.WriteLine(Status());
		}
	}

	public static string Status()
	{
		string head = string.Format(CultureInfo.InvariantCulture, "t={0:F2} {1}", Time.time, Application.loadedLevelName);
		if (Application.loadedLevelName != "Level")
		{
			float bar = Scenes.loadingBar != null ? ((RectTransform)Scenes.loadingBar.transform).sizeDelta.y : 0;
			return string.Format(CultureInfo.InvariantCulture, "{0} alpha={1:F2} bar={2:F0}", head, Scenes.screen.color.a, bar);
		}
		if (MainLoop._this == null) { return head + " loading"; }
		Vector3 p = BiPlaneControl.instance.transform.position;
		AudioClip clip = BiPlaneControl.instance.GetComponent<AudioSource>().clip;
		return string.Format(CultureInfo.InvariantCulture,
			"{0} plane=({1:F1}, {2:F1}, {3:F1}) score={4} kills={5} carrots={6:F1} patches={7} hordes={8} bunnies={9} blips={10} sound={11}",
			head, p.x, p.y, p.z, BiPlaneControl.instance.bunnyKillScore, BunnyDeathCount.instance.myDeathCounters.Count,
			CarrotManager._this.totalHealth, CarrotManager._this.myCarrotPatches.Count, MainLoop._this.myBunnyHordes.Count,
			BoidManager._this.boids.Count, Radar.instance.myBlips.Count, clip.name);
	}
}
