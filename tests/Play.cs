using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the player on the example's scene, with its own saved data, reading
/// what the stand-in's browser printed and the analytics hits that landed in the offline queue.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "levelgame-test-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter Output = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected Scene Scene;

	protected Play() { Console.SetOut(Output); }

	/// <summary>Loads the example's scene; setup runs before the first frame, as the scene file's values would.</summary>
	protected Scene Start(Action<Scene> setup = null)
	{
		Scene = Scene.Load(Data);
		if (setup != null) setup(Scene);
		Engine.Frame();
		return Scene;
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines) Scene.Run(line);
	}

	protected string Log() { return File.ReadAllText(Path.Combine(Data, "Player.log")); }
	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected List<string> Opened() { return Output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL ")).Select(l => l.Substring(8).Trim()).ToList(); }

	/// <summary>The queued hits, each as its Measurement Protocol parameters.</summary>
	protected List<Dictionary<string, string>> Hits()
	{
		string queue = Path.Combine(Data, "GUA-offline-queue.dat");
		if (!File.Exists(queue)) return new List<Dictionary<string, string>>();
		return File.ReadAllLines(queue).Select(l => l.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]))).ToList();
	}

	protected List<Dictionary<string, string>> Events(string category, string action)
	{
		return Hits().Where(h => h.GetValueOrDefault("ec") == category && h["ea"] == action).ToList();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (Directory.Exists(Data)) Directory.Delete(Data, true);
	}
}
