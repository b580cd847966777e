// Stands in for the Unity engine: the immediate-mode GUI. It shows nothing; what is drawn is kept
// in Host.drawn for the host, and clicks and typed text reach the controls.

namespace UnityEngine;

/// <summary>
/// One label, field or button that OnGUI drew, with its rect in screen pixels from the bottom left.
/// </summary>
public struct Drawn {
	public string kind, text;
	public Rect rect;
}

public static class GUI {
	public delegate void WindowFunction (int id);
	
	public static Matrix4x4 matrix;
	public static GUISkin skin;
	internal static int focus = -1;
	static int controls;
	
	internal static void begin () {
		matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		controls = 0;
	}
	
	/// <summary>
	/// GUI units through the matrix to screen pixels; GUI y counts from the top.
	/// </summary>
	internal static Rect toScreen (Rect r) {
		float height = r.height * matrix.scale.y;
		return new Rect(matrix.position.x + r.x * matrix.scale.x, Screen.height - matrix.position.y - r.y * matrix.scale.y - height, r.width * matrix.scale.x, height);
	}
	
	internal static Rect draw (string kind, Rect screenRect, string text) {
		Host.drawn.Add(new Drawn { kind = kind, text = text, rect = screenRect });
		return screenRect;
	}
	
	public static void Label (Rect position, string text) {
		draw("label", toScreen(position), text);
	}
	
	/// <summary>
	/// A press inside the field gives it the keyboard; typed text replaces its text, cut to maxLength.
	/// </summary>
	public static string TextField (Rect position, string text, int maxLength) {
		int id = controls++;
		Rect screenRect = toScreen(position);
		if (Input.pressedNow && screenRect.Contains(Input.mousePosition))
			focus = id;
		if (focus == id && Host.typed != null)
			text = Host.typed.Length > maxLength ? Host.typed.Substring(0, maxLength) : Host.typed;
		draw("field", screenRect, text);
		return text;
	}
	
	/// <summary>
	/// True in the frame a click is released inside it.
	/// </summary>
	public static bool Button (Rect position, string text) {
		return draw("button", toScreen(position), text).Contains(Input.mousePosition) && Input.releasedNow;
	}
}

public class GUILayoutOption {
}

/// <summary>
/// Layout is not worked out: what a window holds is kept with the window's own rect.
/// </summary>
public static class GUILayout {
	static Rect window;
	
	public static Rect Window (int id, Rect clientRect, GUI.WindowFunction func, string text) {
		window = GUI.toScreen(clientRect);
		func(id);
		return clientRect;
	}
	
	public static Vector2 BeginScrollView (Vector2 scrollPosition, params GUILayoutOption[] options) {
		return scrollPosition;
	}
	
	public static void EndScrollView () {
	}
	
	public static void BeginHorizontal () {
	}
	
	public static void EndHorizontal () {
	}
	
	public static void Label (string text, params GUILayoutOption[] options) {
		GUI.draw("label", window, text);
	}
	
	public static GUILayoutOption Width (float width) {
		return new GUILayoutOption();
	}
	
	public static GUILayoutOption Height (float height) {
		return new GUILayoutOption();
	}
}
