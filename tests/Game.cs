using System;
using System.IO;
using UnityEngine;
using Body = LocalStrings.PopupMainBodyStrings;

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
		// every game starts from the same random state, so no test depends on the ones run before it
		UnityEngine.Random.seed = 0;
		if (prefs != null) {
			prefs();
		}
		Player.SetLevelBuilder(Levels.Build);
		Player.LoadLevel(level);
		Player.RunFrames(2);
	}

	// Start with Random.seed fixed, the saved clock at day and hour (if day > 0) and GameSpeed (if speed > 0).
	public void Start(string level, int seed, int day = 0, int hour = 0, float speed = 0)
	{
		Start(level, delegate {
			UnityEngine.Random.seed = seed;
			if (day > 0) {
				PlayerPrefs.SetInt("CurrentDay", day);
				PlayerPrefs.SetInt("CurrentHour", hour);
			}
			if (speed > 0) {
				PlayerPrefs.SetFloat("GameSpeed", speed);
			}
		});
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

	// Shows for a popup's body text.
	public static bool Shows(Body text)
	{
		return Shows(Text(text));
	}

	// A popup's body text in the current language.
	public static string Text(Body id)
	{
		return LocalStrings.GetPopupMainBodyStringForCurrentLanguage(id);
	}

	// The screen's texts while the queued popups show, each closed with OK.
	public static string Popups()
	{
		string seen = "";
		for (int i = 0; i < 50 && Program.Find("OK") != null; i++) {
			seen += string.Join("\n", Program.Texts()) + "\n";
			Tap("OK");
			Player.RunFrames(1);
		}
		return seen;
	}

	// Runs the game step seconds at a time until done or seconds have passed; true when done.
	public static bool RunUntil(Func<bool> done, float seconds, float step = 0.5f)
	{
		for (float t = 0; t < seconds && !done(); t += step) {
			Player.RunSeconds(step);
		}
		return done();
	}

	// The first object of the kind in the level that matches, or null.
	public static T First<T>(Func<T, bool> match) where T : UnityEngine.Object
	{
		foreach (T o in UnityEngine.Object.FindObjectsOfType<T>()) {
			if (match(o)) {
				return o;
			}
		}
		return null;
	}

	// The tribe's member at index i.
	public static HumanController Human(int i)
	{
		return (HumanController)GameManager.instance.humanControllers[i];
	}

	// The info of the tribe's member at index i.
	public static HumanInfo Member(int i)
	{
		return Human(i).myHumanInfo;
	}

	// The first member of the tribe that matches, or null.
	public static HumanController FirstHuman(Func<HumanController, bool> match)
	{
		foreach (HumanController h in GameManager.instance.humanControllers) {
			if (match(h)) {
				return h;
			}
		}
		return null;
	}

	// Ticks the first member the open select panel offers.
	public static HumanController PickFirst()
	{
		HumanSelectCell cell = First<HumanSelectCell>(c => c.humanToggle.interactable);
		Xunit.Assert.True(cell != null, "no one to pick");
		Xunit.Assert.True(Player.Tap(cell.humanToggle.gameObject));
		return cell.myHuman;
	}

	// Taps the category (if given) and the command, a second each; with go, sends the first member offered and returns it.
	public static HumanController Command(string category, string skill, bool go)
	{
		if (category != null) {
			Tap(category);
			Player.RunSeconds(1);
		}
		Tap(skill);
		Player.RunSeconds(1);
		if (!go) {
			return null;
		}
		HumanController who = PickFirst();
		Tap("Go");
		Player.RunSeconds(1);
		return who;
	}

	public void Dispose()
	{
		Player.Reset();
		if (Directory.Exists(DataFolder)) {
			Directory.Delete(DataFolder, true);
		}
	}
}
