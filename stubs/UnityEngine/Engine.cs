// Stands in for the Unity engine: levels, the frame loop, time, input, screen and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// The player's side of the engine, for the host program: it registers the levels, feeds the
/// mouse and keyboard and runs the frames. Not part of the scripts' API.
/// </summary>
public static class Host {
	public const float frameTime = 0.02f;
	
	/// <summary>
	/// One builder per level index; it makes the level's objects, as reading a scene does.
	/// </summary>
	public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
	
	/// <summary>
	/// What OnGUI drew in the last frame, in screen pixels from the bottom left.
	/// </summary>
	public static readonly List<Drawn> drawn = new List<Drawn>();
	
	internal static readonly List<GameObject> scene = new List<GameObject>();
	internal static readonly List<Invoke> invokes = new List<Invoke>();
	static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
	internal static int pendingLevel = -1;
	static int frames;
	internal static double now;
	internal static bool building;
	internal static string typed;
	static GameObject hovered, pressed;
	
	internal class Invoke {
		public MonoBehaviour target;
		public string method;
		public double next;
		public float rate;
	}
	
	/// <summary>
	/// A fresh run: empties the scene, survivors too, sets the clock to 0 and loads the level.
	/// </summary>
	public static void Boot (int level) {
		scene.ToList().ForEach(go => Object.Destroy(go));
		invokes.Clear();
		frames = 0;
		now = 0.0;
		hovered = pressed = null;
		Input.down = Input.wasDown = false;
		Load(level);
	}
	
	/// <summary>
	/// Keeps a builder's object out of the scene, as a prefab: only its copies take part.
	/// </summary>
	public static void KeepOutOfScene (GameObject prefab) {
		scene.Remove(prefab);
		prefab.transform.children.ForEach(child => KeepOutOfScene(child.gameObject));
	}
	
	public static void Mouse (float x, float y, bool down) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.down = down;
	}
	
	/// <summary>
	/// Text from the keyboard, for the GUI field that has the focus in the next frame.
	/// </summary>
	public static void EnterText (string text) {
		typed = text;
	}
	
	public static void Frame () {
		frames++;
		now = frames * (double) frameTime;
		startPending();
		sendAll("FixedUpdate");
		mouse();
		startPending();
		sendAll("Update");
		foreach (Invoke invoke in invokes.ToArray()) {
			while (invoke.next <= now + 1e-6) {
				invoke.next += invoke.rate;
				if (listens(invoke.target))
					send(invoke.target, invoke.method);
			}
		}
		invokes.RemoveAll(invoke => invoke.target.destroyed);
		drawn.Clear();
		GUI.begin();
		sendAll("OnGUI");
		typed = null;
		Input.wasDown = Input.down;
		if (pendingLevel >= 0) {
			int level = pendingLevel;
			pendingLevel = -1;
			Load(level);
		}
	}
	
	/// <summary>
	/// Every scene object but the survivors goes; the builder's active objects then get Awake and
	/// OnEnable in the order made.
	/// </summary>
	internal static void Load (int level) {
		foreach (GameObject go in scene.ToList())
			if (go.transform.parent == null && !go.keep)
				Object.Destroy(go);
		Application.loadedLevel = level;
		GUI.focus = -1;
		int first = scene.Count;
		building = true;
		levels[level]();
		building = false;
		foreach (GameObject go in scene.Skip(first).ToList())
			if (go.activeInHierarchy)
				wake(go);
	}
	
	internal static IEnumerable<GameObject> activeObjects () {
		return scene.Where(go => go.activeInHierarchy);
	}
	
	static void wake (GameObject go) {
		MonoBehaviour[] behaviours = go.GetComponents<MonoBehaviour>();
		if (!go.awake) {
			go.awake = true;
			foreach (MonoBehaviour b in behaviours)
				send(b, "Awake");
		}
		foreach (MonoBehaviour b in behaviours.Where(b => !b.destroyed))
			send(b, "OnEnable");
	}
	
	/// <summary>
	/// An object that turns active, and its active children.
	/// </summary>
	internal static void enable (GameObject go) {
		wake(go);
		foreach (Transform child in go.transform.children.ToList())
			if (child.gameObject.selfActive)
				enable(child.gameObject);
	}
	
	static bool listens (MonoBehaviour b) {
		return b && b.enabled && b.gameObject.activeInHierarchy;
	}
	
	static void startPending () {
		foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) {
			if (!b.started && listens(b)) {
				b.started = true;
				send(b, "Start");
			}
		}
	}
	
	static void sendAll (string message) {
		foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
			if (listens(b))
				send(b, message);
	}
	
	static void sendTo (GameObject go, string message) {
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			if (listens(b))
				send(b, message);
	}
	
	/// <summary>
	/// Calls the named method whatever its access, where the behaviour has one.
	/// </summary>
	internal static void send (MonoBehaviour b, string message) {
		Type type = b.GetType();
		if (!messages.TryGetValue((type, message), out MethodInfo method))
			messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
		method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
	
	/// <summary>
	/// The object under the mouse is the nearest to the camera whose enabled collider holds the
	/// mouse's world point; among equals, the one made last.
	/// </summary>
	static void mouse () {
		GameObject under = null;
		Camera camera = Camera.main;
		if (camera) {
			Vector2 point = camera.ScreenToWorldPoint(Input.mousePosition);
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.OverlapPoint(point) && (under == null || c.transform.position.z <= under.transform.position.z))
					under = c.gameObject;
		}
		if (under != hovered) {
			if (hovered)
				sendTo(hovered, "OnMouseExit");
			hovered = under;
			if (under)
				sendTo(under, "OnMouseEnter");
		}
		if (Input.pressedNow) {
			pressed = under;
			if (under)
				sendTo(under, "OnMouseDown");
		} else if (Input.down && pressed) {
			sendTo(pressed, "OnMouseDrag");
		}
	}
}

public static class Application {
	/// <summary>
	/// The level that was loaded last.
	/// </summary>
	public static int loadedLevel { get; internal set; }
	
	/// <summary>
	/// Takes effect at the end of the current frame.
	/// </summary>
	public static void LoadLevel (int index) {
		Host.pendingLevel = index;
	}
}

public static class Time {
	public static float time { get { return (float) Host.now; } }
	public static float deltaTime { get { return Host.frameTime; } }
	public static float fixedDeltaTime { get { return Host.frameTime; } }
}

public static class Input {
	internal static bool down, wasDown;
	
	/// <summary>
	/// Screen pixels from the bottom left.
	/// </summary>
	public static Vector3 mousePosition { get; internal set; }
	
	/// <summary>
	/// The host is a mouse, so there are never touches.
	/// </summary>
	public static int touchCount { get { return 0; } }
	
	internal static bool pressedNow { get { return down && !wasDown; } }
	internal static bool releasedNow { get { return !down && wasDown; } }
}

public static class Screen {
	/// <summary>
	/// Set by the host before a level is loaded.
	/// </summary>
	public static int width = 960, height = 600;
	
	public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
}

/// <summary>
/// Kept in a text file of key=value lines, so values survive a restart.
/// </summary>
public static class PlayerPrefs {
	public static string path = "PlayerPrefs.txt";
	
	static Dictionary<string, string> read () {
		Dictionary<string, string> values = new Dictionary<string, string>();
		if (File.Exists(path)) {
			foreach (string line in File.ReadAllLines(path)) {
				int i = line.IndexOf('=');
				if (i > 0)
					values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}
		return values;
	}
	
	public static string GetString (string key) {
		return read().TryGetValue(key, out string value) ? value : "";
	}
	
	public static void SetString (string key, string value) {
		Dictionary<string, string> values = read();
		values[key] = value;
		File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
	}
}
