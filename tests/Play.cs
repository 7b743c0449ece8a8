// The tests' helper: a new start of the game in a save folder of the test's own, driven through the host.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play {
	public readonly Host Host;
	public readonly string Folder;

	public Play(string name, int seed = 1, string scene = null) {
		Folder = Path.Combine(Path.GetTempPath(), "game-tests", name);
		if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
		Engine.Output = null;
		Host = new Host(Folder, seed);
		if (scene != null) Host.Start(scene);
	}

	// Runs the commands; returns what was printed meanwhile.
	public string Do(params string[] commands) {
		int from = Engine.Printed.Count;
		foreach (string c in commands) Host.Run(c);
		return string.Join("\n", Engine.Printed.Skip(from));
	}

	public static GameObject Find(string path) { return Host.Find(path); }
	public static string Label(string path) { return Find(path).GetComponent<UILabel>().text; }
}
