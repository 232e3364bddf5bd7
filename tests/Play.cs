using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the start does: opens a scene through its builder and types commands.
static class Play {
	public static void Open (string scene = "DressingRoom") {
		// Clears the replay recorder before the scene opens, so recording state and upload counts
		// from an earlier test do not carry over.
		ReplayRecorder.Reset();
		Program.Open(scene);
	}
	public static void Do (params string[] lines) { foreach (string line in lines) Program.Command(line); }
	/// <summary>
	/// First throws when no object of the type exists, so a missing object fails the test here.
	/// </summary>
	public static T Find<T> () where T : Object { return Object.FindObjectsOfType<T>().First(); }
	public static T Find<T> (string name) where T : Component { return Object.FindObjectsOfType<T>().First(c => c.name == name); }
}
