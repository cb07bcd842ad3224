using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: plays the Unity player. Builds the level, runs a couple of frames, then reads the
/// player's commands from standard input, one a line, until quit or the end of the input.
///
///   dotnet run --project example -- [level] [--data folder]
///
/// The data folder (PlayerPrefs and the Data/*.xml saves) is --data, else $TRIBE_DATA, else ~/.tribe.
/// </summary>
public static class Program {

	const string Usage = "usage: wait <seconds> | tap <name or label> | tap <x> <y> | drag <x1> <y1> <x2> <y2> | pinch in|out | look | quit";

	public static int Main(string[] args) {
		string level = Levels.FirstLevel;
		string data = Environment.GetEnvironmentVariable("TRIBE_DATA");
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) {
				data = args[++i];
			} else {
				level = args[i];
			}
		}
		if (string.IsNullOrEmpty(data)) {
			data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tribe");
		}
		if (!Levels.Exists(level)) {
			Console.WriteLine("no level '" + level + "'; levels: " + string.Join(", ", Levels.Names));
			return 1;
		}

		Player.SetDataFolder(data);
		Player.SetLevelBuilder(Levels.Build);
		Player.LoadLevel(level);
		Player.RunFrames(2);
		Console.WriteLine("started " + level + " (data folder " + data + ")");

		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Run(line.Trim())) {
				return 0;
			}
		}
		Quit();
		return 0;
	}

	// One command; false after quit.
	static bool Run(string line) {
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		string rest = line.Substring(words[0].Length).Trim();
		float[] n = Numbers(words);
		switch (words[0]) {
		case "wait":
			if (n != null && n.Length == 1) {
				Wait(n[0]);
				return true;
			}
			break;
		case "tap":
			if (n != null && n.Length == 2) {
				Player.Tap(new Vector2(n[0], n[1]));
				Console.WriteLine("tapped (" + n[0] + ", " + n[1] + ")");
				return true;
			}
			if (rest.Length > 0) {
				Tap(rest);
				return true;
			}
			break;
		case "drag":
			if (n != null && n.Length == 4) {
				Player.Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]));
				Console.WriteLine("dragged (" + n[0] + ", " + n[1] + ") to (" + n[2] + ", " + n[3] + ")");
				return true;
			}
			break;
		case "pinch":
			if (rest == "in" || rest == "out") {
				Player.Pinch(rest == "in");
				Console.WriteLine("pinched " + rest);
				return true;
			}
			break;
		case "look":
			if (words.Length == 1) {
				Look();
				return true;
			}
			break;
		case "quit":
			Quit();
			return false;
		}
		Console.WriteLine(Usage);
		return true;
	}

	// The words after the command as numbers, or null when one is not a number.
	static float[] Numbers(string[] words) {
		float[] n = new float[words.Length - 1];
		for (int i = 1; i < words.Length; i++) {
			if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1])) {
				return null;
			}
		}
		return n;
	}

	static void Wait(float seconds) {
		Stopwatch watch = Stopwatch.StartNew();
		Player.RunSeconds(seconds);
		watch.Stop();
		Console.WriteLine("waited " + seconds + " s (" + watch.Elapsed.TotalSeconds.ToString("0.0", CultureInfo.InvariantCulture) + " s real): " + Clock());
	}

	static void Quit() {
		Player.Quit();
		Console.WriteLine("saved and quit");
	}

	static string Clock() {
		GameManager gm = GameManager.instance;
		return "year " + gm.GetCurrentGameYear() + ", week " + gm.GetCurrentGameWeek() + ", day " + gm.GetCurrentGameDay() + ", hour " + gm.GetCurrentGameHour();
	}

	// ---- tap by name

	static void Tap(string label) {
		GameObject target = Find(label);
		if (target == null) {
			Console.WriteLine("nothing to tap named '" + label + "'");
		} else if (Player.Tap(target)) {
			Console.WriteLine("tapped " + label);
		} else {
			Console.WriteLine("could not tap '" + label + "'");
		}
	}

	// The active, tappable object the label names: a GameObject's name, the text on a button or
	// cell, a command button's skill (its name or the title of its help), or a human's name.
	public static GameObject Find(string label) {
		foreach (Transform t in Object.FindObjectsOfType<Transform>()) {
			if (Same(t.gameObject.name, label) && Tappable(t.gameObject)) {
				return t.gameObject;
			}
		}
		foreach (Text text in Object.FindObjectsOfType<Text>()) {
			if ((Same(text.text, label) || Same(FirstLine(text.text), label)) && Tappable(text.gameObject)) {
				return text.gameObject;
			}
		}
		foreach (CommandButton button in Object.FindObjectsOfType<CommandButton>()) {
			if (button.mySkill && (Same(button.mySkill.name, label) || Same(SkillTitle(button.mySkill), label)) && Tappable(button.gameObject)) {
				return button.gameObject;
			}
		}
		foreach (HumanInfo info in Object.FindObjectsOfType<HumanInfo>()) {
			if (Same(info.Name, label) && Tappable(info.gameObject)) {
				return info.gameObject;
			}
		}
		return null;
	}

	// It or a parent takes clicks, and a collider on it, if any, is on (a command button still
	// flying out has its collider off).
	static bool Tappable(GameObject go) {
		Collider2D own = go.GetComponent<Collider2D>();
		if (own != null && !own.enabled) {
			return false;
		}
		for (Transform t = go.transform; t != null; t = t.parent) {
			foreach (MonoBehaviour b in t.gameObject.GetComponents<MonoBehaviour>()) {
				if (b is IPointerClickHandler && b.enabled) {
					return true;
				}
			}
		}
		return false;
	}

	static bool Same(string a, string b) {
		return a != null && string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase);
	}

	static string FirstLine(string s) {
		int i = s.IndexOf('\n');
		return i < 0 ? s : s.Substring(0, i);
	}

	static string SkillTitle(SkillData skill) {
		return FirstLine(LocalStrings.GetSkillHelpStringForCurrentLanguage(skill.helpString));
	}

	// ---- look

	// The active texts on screen (UI and world texts in a camera's view), the open commands, the
	// humans (by name) and animals in the main camera's view, and where the view is.
	static void Look() {
		foreach (string s in Texts()) {
			Console.WriteLine("  " + s.Trim().Replace("\r", "").Replace("\n", " | "));
		}

		List<string> commands = new List<string>();
		foreach (CommandButton button in Object.FindObjectsOfType<CommandButton>()) {
			if (!button.categoryButton && button.mySkill && Tappable(button.gameObject)) {
				commands.Add(SkillTitle(button.mySkill));
			}
		}
		if (commands.Count > 0) {
			Console.WriteLine("commands: " + string.Join(", ", commands));
		}

		List<string> humans = new List<string>();
		Camera cam = Camera.main;
		foreach (HumanController human in Object.FindObjectsOfType<HumanController>()) {
			if (human.myHumanInfo && InView(cam, human.transform.position)) {
				bool waiting = human.myState == HumanState.waitForDiscovery;
				humans.Add(human.myHumanInfo.Name + (waiting ? " (not in the tribe yet)" : ""));
			}
		}
		Console.WriteLine("humans in view: " + (humans.Count > 0 ? string.Join(", ", humans) : "none"));
		SortedDictionary<string, int> animals = new SortedDictionary<string, int>();
		foreach (AnimalController animal in Object.FindObjectsOfType<AnimalController>()) {
			if (InView(cam, animal.transform.position)) {
				string kind = animal.gameObject.name.Replace("(Clone)", "") + (animal.health > 0 ? "" : " (dead)");
				animals[kind] = animals.ContainsKey(kind) ? animals[kind] + 1 : 1;
			}
		}
		if (animals.Count > 0) {
			List<string> kinds = new List<string>();
			foreach (KeyValuePair<string, int> k in animals) {
				kinds.Add(k.Key + " x" + k.Value);
			}
			Console.WriteLine("animals in view: " + string.Join(", ", kinds));
		}
		if (cam != null) {
			Console.WriteLine("view: x " + cam.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + ", size " + cam.orthographicSize.ToString("0.0", CultureInfo.InvariantCulture));
		}
	}

	// The active texts on screen: UI texts and world texts in a camera's view.
	public static List<string> Texts() {
		List<string> texts = new List<string>();
		foreach (Text text in Object.FindObjectsOfType<Text>()) {
			if (text.enabled && text.text.Trim().Length > 0 && OnScreen(text.gameObject)) {
				texts.Add(text.text);
			}
		}
		foreach (TextMesh mesh in Object.FindObjectsOfType<TextMesh>()) {
			if (mesh.text.Trim().Length > 0 && OnScreen(mesh.gameObject)) {
				texts.Add(mesh.text);
			}
		}
		return texts;
	}

	// Under a canvas (the screen UI), or in the view of a camera.
	static bool OnScreen(GameObject go) {
		for (Transform t = go.transform; t != null; t = t.parent) {
			if (t.gameObject.GetComponent<Canvas>() != null) {
				return true;
			}
		}
		foreach (Camera cam in Camera.allCameras) {
			if (InView(cam, go.transform.position)) {
				return true;
			}
		}
		return false;
	}

	static bool InView(Camera cam, Vector3 pos) {
		if (cam == null) {
			return false;
		}
		Vector3 v = cam.WorldToViewportPoint(pos);
		return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
	}
}
