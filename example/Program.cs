// The start: plays the host's part for the game's scripts. It registers the two scenes, loads the
// menu, runs frames and reads one command a line for what a player does (see README). It prints
// the log, and the texts and panels that changed after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Last value printed for each watched object, keyed by the Text, Image or Transform itself, so
	/// PrintChanges reports only what differs from the previous pass.
	/// </summary>
	static readonly Dictionary<object, string> shown = new Dictionary<object, string>();

	public static void Main()
	{
		Engine.Output = Console.Out;
		PlayerPrefs.UseFile(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
		Scenes.Register();
		Engine.LoadScene(Scenes.Menu);
		// Runs one frame before the first print, so the menu's behaviours get a frame before their
		// texts are shown.
		Engine.Frame();
		PrintChanges();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Splits into at most two words, the command and the rest, so an argument with spaces
			// reaches Do whole; "press" splits it again.
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try { Do(words[0], words.Length > 1 ? words[1] : ""); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine("? " + e.Message); }
			PrintChanges();
		}
		// When input runs out before a quit command, the game still gets Application.Quit and one
		// frame to handle it.
		if (!Engine.quit)
		{
			Application.Quit();
			Engine.Frame();
		}
	}

	static void Do(string command, string rest)
	{
		switch (command)
		{
			case "press":
				string[] parts = rest.Split(' ');
				Object(parts[0]).SendMessage(parts[1]);
				Engine.Frame();
				break;
			case "key":
				// Parsing ignores case, so "key escape" gives KeyCode.Escape.
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				Engine.Frame();
				break;
			case "mousedown":
				Engine.MouseDown(0);
				Engine.Frame();
				break;
			case "mouseup":
				Engine.MouseUp(0);
				Engine.Frame();
				break;
			case "aim":
				Transform target = Object(rest).transform;
				// No frame runs here, so the camera's new heading only shows on the next command
				// that runs one.
				Engine.Find("MainCamera").transform.LookAt(target.position);
				break;
			case "pause":
				Engine.Pause(true);
				break;
			case "resume":
				Engine.Pause(false);
				break;
			case "push":
				OneSignal.Deliver(rest);
				break;
			case "wait":
				// Invariant culture makes "0.5" parse with a dot on any machine locale.
				Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "quit":
				Application.Quit();
				Engine.Frame();
				break;
			default:
				throw new ArgumentException("commands: press OBJECT METHOD, key escape, mousedown, mouseup, aim OBJECT[/CHILD], pause, resume, push TEXT, wait SECONDS, quit");
		}
	}

	/// <summary>An object by name, or a child of it as "Name/Child".</summary>
	static GameObject Object(string path)
	{
		string[] names = path.Split('/');
		GameObject go = Engine.Find(names[0]);
		if (go == null) throw new ArgumentException("no object " + names[0]);
		for (int i = 1; i < names.Length; i++)
		{
			Transform child = null;
			// Scans every transform; if several children share the name, the last one found wins.
			foreach (Transform t in Engine.FindAll<Transform>()) if (t.parent == go.transform && t.name == names[i]) child = t;
			if (child == null) throw new ArgumentException("no child " + names[i]);
			go = child.gameObject;
		}
		return go;
	}

	static void PrintChanges()
	{
		foreach (Text t in Engine.FindAll<Text>()) Show(t, "[" + t.name + "] ", t.text);
		foreach (Image i in Engine.FindAll<Image>()) if (i.name == "HealthBar") Show(i, "[health] ", i.fillAmount.ToString("0.00"));
		foreach (Transform t in Engine.FindAll<Transform>())
		{
			// Only root objects count as enemies, so a pooled enemy is listed but its Body and
			// Head parts, also tagged Enemy, are not.
			bool enemy = t.parent == null && (t.tag == "Enemy" || t.tag == "Vehicle");
			if (t.name.EndsWith("Panel") || enemy) Show(t, "[" + t.name + "] ", t.gameObject.activeSelf ? "shown" : "hidden");
		}
	}

	static void Show(object key, string label, string value)
	{
		string before;
		if (shown.TryGetValue(key, out before) && before == value) return;
		// The first sighting of a hidden or empty value prints nothing, and later changes always
		// print. For example, a panel that starts hidden stays silent until "[HelpPanel] shown",
		// then prints "[HelpPanel] hidden" when it closes.
		if (before != null || (value != "hidden" && value != "")) Console.WriteLine(label + value);
		shown[key] = value;
	}
}
