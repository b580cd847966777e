// Plays the Unity player's part: loads the levels, runs the frames from typed mouse and keyboard
// commands and prints the screen as text.
using System;
using System.Globalization;
using UnityEngine;

public static class Game {
	
	public static void Main (string[] args) {
		// The Unity player's own options for the screen size.
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "-screen-width")
				Screen.width = int.Parse(args[i + 1]);
			if (args[i] == "-screen-height")
				Screen.height = int.Parse(args[i + 1]);
		}
		// Registers the level builders before any command runs a frame.
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			Command(line);
	}
	
	/// <summary>
	/// Loads the menu, as the player does at launch.
	/// </summary>
	public static void Start () {
		Levels.Register();
		Host.Boot(0);
	}
	
	public static void Command (string line) {
		// An empty line or a missing argument throws IndexOutOfRangeException, caught below as an
		// unknown command.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words[0]) {
			case "move":
				mouse(number(words[1]), number(words[2]), false);
				break;
			case "click":
				// Up, down, up over three frames: the middle one is a fresh press (OnMouseDown,
				// GUI focus), the last a release that GUI.Button reports.
				mouse(number(words[1]), number(words[2]), false);
				mouse(number(words[1]), number(words[2]), true);
				mouse(number(words[1]), number(words[2]), false);
				break;
			case "drag":
				float x1 = number(words[1]), y1 = number(words[2]), x2 = number(words[3]), y2 = number(words[4]);
				// Eleven pressed frames at tenths of the way: from 0,0 to 100,50 they step by
				// 10,5; the first is the press, the rest drag.
				for (int i = 0; i <= 10; i++)
					mouse(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, true);
				mouse(x2, y2, false);
				break;
			case "type":
				// The focused field takes the text in the next frame.
				Host.EnterText(line.Trim().Substring(4).Trim());
				Host.Frame();
				break;
			case "wait":
				// One frame per 0.02 seconds: wait 0.1 runs 5 frames, the tolerance keeping float
				// rounding from adding a sixth.
				for (float t = number(words[1]); t > 0.0001f; t -= Host.frameTime)
					Host.Frame();
				break;
			case "look":
				look();
				break;
			default:
				throw new FormatException();
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			Console.WriteLine("unknown command: " + line);
		}
	}
	
	static float number (string word) {
		// InvariantCulture makes "1.5" parse the same under any system locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
	
	static void mouse (float x, float y, bool down) {
		Host.Mouse(x, y, down);
		Host.Frame();
	}
	
	static string show (float f) {
		// At most two decimals, trailing zeros dropped: 3.50 shows 3.5, 2.004 shows 2.
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}
	
	static void look () {
		Console.WriteLine("level " + Application.loadedLevel);
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			string name = t.gameObject.name;
			SpriteRenderer renderer = t.GetComponent<SpriteRenderer>();
			bool showsSprite = renderer && renderer.enabled && renderer.sprite;
			bool takesClicks = t.collider2D && t.collider2D.enabled;
			if (showsSprite || takesClicks) {
				Vector3 p = Camera.main.WorldToScreenPoint(t.position);
				Console.WriteLine(name + " at " + show(p.x) + "," + show(p.y) + " scale " + show(t.localScale.x) + "x" + show(t.localScale.y)
					+ (showsSprite ? " sprite" : "") + (takesClicks ? " clicks" : ""));
			}
			if (t.guiText)
				Console.WriteLine(name + " text \"" + t.guiText.text + "\" size " + t.guiText.fontSize
					+ " at " + show(t.position.x * Screen.width) + "," + show(t.position.y * Screen.height));
			if (t.guiTexture)
				Console.WriteLine(name + " texture alpha " + show(t.guiTexture.color.a) + " scale " + show(t.localScale.x) + "x" + show(t.localScale.y));
			foreach (AudioSource source in t.GetComponents<AudioSource>())
				Console.WriteLine(name + " audio volume " + show(source.volume));
		}
		foreach (Drawn d in Host.drawn)
			Console.WriteLine("gui " + d.kind + " \"" + d.text.Replace("\n", "|") + "\" at " + show(d.rect.x) + "," + show(d.rect.y)
				+ " size " + show(d.rect.width) + "x" + show(d.rect.height));
		if (Terrain.instance)
			printPond(Terrain.instance.GetComponent<SpriteRenderer>().sprite.texture);
	}
	
	// One character for each block of 4 x 5 pixels, by brightness, top row first.
	static void printPond (Texture2D texture) {
		const string shades = " .:-=+*#%@";
		// Starting at height - 5 prints the top row of blocks first; the pond's 200 x 125 texture
		// gives 25 rows of 50.
		for (int y = texture.height - 5; y >= 0; y -= 5) {
			char[] row = new char[texture.width / 4];
			for (int x = 0; x < row.Length; x++) {
				float sum = 0.0f;
				for (int i = 0; i < 20; i++) {
					Color c = texture.GetPixel(x * 4 + i % 4, y + i / 4);
					sum += (c.r + c.g + c.b) / 3.0f * c.a;
				}
				// The alpha-weighted mean brightness, 0 to 1, is rounded to one of ten shades: a
				// mean of 0.5 gives index 5, '+'.
				row[x] = shades[(int) (sum / 20.0f * (shades.Length - 1) + 0.5f)];
			}
			Console.WriteLine(row);
		}
	}
}
