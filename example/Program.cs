/*
 * Runs the level from a terminal. The arguments choose the level, gun, tank and platform; then
 * each line of standard input is split on spaces and run as one command. When input ends, the
 * prefs are saved and the scene is printed. The commands are frames N, mouse down|move|up X Y,
 * touch began|moved|ended ID X Y, send OBJECT METHOD [ARG] and show. A line that fails is reported
 * on standard error, and the loop goes on to the next.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds a level's scene, then runs frames and takes typed input, one command a line, until the input ends.
/// </summary>
public static class Program
{
	static readonly string[] prefs = { "Level", "Earning", "Time", "removeads", "unlocked" };

	public static int Main(string[] args)
	{
		// Without arguments the game runs level 5 with gun 0. A flag needs a value after it, so a
		// trailing --level is ignored, and a value that is not a whole number throws before any
		// scene exists.
		int level = 5, gun = 0;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--level") level = int.Parse(args[i + 1]);
			if (args[i] == "--gun") gun = int.Parse(args[i + 1]);
		}
		LevelScene.build(level, gun, args.Contains("--tank"), args.Contains("--android"));
		for (string line; (line = Console.ReadLine()) != null; )
		{
			try { run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.Error.WriteLine("\"" + line + "\": " + e.GetType().Name + ": " + e.Message); }
		}
		PlayerPrefs.Save();
		show();
		return 0;
	}

	static void run(string[] w)
	{
		if (w.Length == 0) return;
		// Each frame is 1/60 s times Time.timeScale, so "frames 60" moves game time by one second
		// at scale 1.
		if (w[0] == "frames") for (int n = int.Parse(w[1]); n > 0; n--) Engine.frame();
		else if (w[0] == "mouse" && new[] { "down", "move", "up" }.Contains(w[1])) Engine.mouse(w[1] == "down", w[1] == "up", new Vector2(float.Parse(w[2]), float.Parse(w[3])));
		else if (w[0] == "touch" && new[] { "began", "moved", "ended" }.Contains(w[1]))
			Engine.touch((TouchPhase)Enum.Parse(typeof(TouchPhase), w[1], true), int.Parse(w[2]), new Vector2(float.Parse(w[3]), float.Parse(w[4])));
		else if (w[0] == "send")
		{
			GameObject target = GameObject.Find(w[1]);
			if (target == null) throw new ArgumentException("no active object " + w[1]);
			target.SendMessage(w[2], w.Length > 3 ? argument(w[3]) : null);
		}
		else if (w[0] == "show") show();
		else throw new FormatException("not a command");
	}

	static object argument(string word)
	{
		float number;
		// A whole number is sent as an int and any other number as a float, so "3" becomes 3 and
		// "2.5" becomes 2.5f. A word that is not a number must name an active object.
		if (!float.TryParse(word, out number)) return GameObject.Find(word) ?? throw new ArgumentException("no active object " + word);
		return number == (int)number ? (object)(int)number : number;
	}

	/// <summary>What the screen would show, and the prefs that the game sets.</summary>
	static void show()
	{
		Console.WriteLine("level " + Application.loadedLevelName + ", timeScale " + Time.timeScale);
		// Only objects active in the hierarchy are listed, so hidden ones such as the prefabs or
		// the pause menu do not appear.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
			TextMesh text = t.GetComponent<TextMesh>();
			Console.WriteLine("  " + t.name + " at " + t.position + " turned " + t.rotation.eulerAngles + " scale " + t.localScale
				+ (sprite != null && sprite.sprite != null ? " sprite " + sprite.sprite.name : "") + (text != null ? " text \"" + text.text + "\"" : ""));
		}
		Console.WriteLine("prefs " + string.Join(", ", prefs.Select(k => k + "=" + PlayerPrefs.GetInt(k))) + ", GameOver=" + PlayerPrefs.GetString("GameOver"));
	}
}
