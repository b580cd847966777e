// Stands in for the Unity engine: the components and assets that the scripts use. Nothing is
// shown on a screen; the host reads what they hold.
using System;
using System.Linq;

namespace UnityEngine;

public class Renderer : Component {
	public bool enabled = true;
}

public class SpriteRenderer : Renderer {
	public Sprite sprite;
}

public class Sprite : Object {
	public Texture2D texture { get; private set; }
	public Rect rect { get; private set; }
	
	/// <summary>
	/// Pivot and pixels per unit only matter when drawing, which the stand-in does not do.
	/// </summary>
	public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
		return new Sprite { texture = texture, rect = rect };
	}
}

public class Texture2D : Object {
	public readonly int width, height;
	readonly Color[] pixels;
	
	/// <summary>
	/// Every pixel starts clear.
	/// </summary>
	public Texture2D (int width, int height) {
		this.width = width;
		this.height = height;
		pixels = new Color[width * height];
	}
	
	public Color GetPixel (int x, int y) { return pixels[y * width + x]; }
	public void SetPixel (int x, int y, Color color) { pixels[y * width + x] = color; }
	
	/// <summary>
	/// There is no graphics card to upload to: the host reads the pixels as they are.
	/// </summary>
	public void Apply () {
	}
	
	internal Texture2D copy () {
		Texture2D texture = new Texture2D(width, height) { name = name };
		pixels.CopyTo(texture.pixels, 0);
		return texture;
	}
}

/// <summary>
/// A box of size local units times the object's scale, centred on its position.
/// </summary>
public class Collider2D : Behaviour {
	public Vector2 size = new Vector2(1, 1);
	
	public bool OverlapPoint (Vector2 point) {
		Vector3 c = transform.position, s = transform.lossyScale;
		return enabled && Math.Abs(point.x - c.x) <= size.x * Math.Abs(s.x) / 2 && Math.Abs(point.y - c.y) <= size.y * Math.Abs(s.y) / 2;
	}
}

/// <summary>
/// Orthographic, centred on its transform; orthographicSize is half the view height in world units.
/// </summary>
public class Camera : Behaviour {
	public float orthographicSize = 5.0f;
	
	public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }
	
	public int pixelHeight { get { return Screen.height; } }
	
	float unitsPerPixel { get { return 2.0f * orthographicSize / Screen.height; } }
	
	public Vector3 ScreenToWorldPoint (Vector3 p) {
		Vector3 c = transform.position;
		return new Vector3(c.x + (p.x - Screen.width / 2.0f) * unitsPerPixel, c.y + (p.y - Screen.height / 2.0f) * unitsPerPixel, c.z + p.z);
	}
	
	public Vector3 WorldToScreenPoint (Vector3 p) {
		Vector3 c = transform.position;
		return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2.0f, (p.y - c.y) / unitsPerPixel + Screen.height / 2.0f, p.z - c.z);
	}
}

/// <summary>
/// Its transform's position is in viewport units, 0 to 1 from the bottom left.
/// </summary>
public class GUIText : Behaviour {
	public string text = "";
	public int fontSize;
}

/// <summary>
/// Its transform's position and scale are in viewport units.
/// </summary>
public class GUITexture : Behaviour {
	public Color color;
}

public class AudioSource : Behaviour {
	public float volume = 1.0f;
}

/// <summary>
/// Kept as it is set; the stand-in draws nothing with it.
/// </summary>
public class GUISkin : Object {
}
