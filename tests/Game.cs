using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the example's levels as the player would, in a fresh temp data folder per game.
/// </summary>
public sealed class Game : IDisposable
{
	public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "tribe-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// A new start of the player on this data folder: the level is built and runs its first frames.
	/// prefs, if given, sets PlayerPrefs before the level loads, as a saved game would hold them.
	/// </summary>
	public void Start(string level = "tundra_c2", Action prefs = null)
	{
		Player.Reset();
		Player.SetDataFolder(DataFolder);
		if (prefs != null) {
			prefs();
		}
		Player.SetLevelBuilder(Levels.Build);
		Player.LoadLevel(level);
		Player.RunFrames(2);
	}

	/// <summary>
	/// Taps what the player would tap by that name or label (see the example's tap command).
	/// </summary>
	public static void Tap(string label)
	{
		GameObject target = Program.Find(label);
		Xunit.Assert.True(target != null, "nothing to tap named '" + label + "'");
		Xunit.Assert.True(Player.Tap(target), "could not tap '" + label + "'");
	}

	/// <summary>
	/// True when an active text on screen contains this text.
	/// </summary>
	public static bool Shows(string text)
	{
		foreach (string s in Program.Texts()) {
			if (s.Contains(text)) {
				return true;
			}
		}
		return false;
	}

	public void Dispose()
	{
		Player.Reset();
		if (Directory.Exists(DataFolder)) {
			Directory.Delete(DataFolder, true);
		}
	}
}
