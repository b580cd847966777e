// Stands in for the Unity engine: the value types and maths that the scripts use.
using System;

namespace UnityEngine;

public struct Vector2 {
	public float x, y;
	
	public Vector2 (float x, float y) {
		this.x = x;
		this.y = y;
	}
	
	public float magnitude { get { return (float) Math.Sqrt(x * x + y * y); } }
	
	public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator * (Vector2 a, float f) { return new Vector2(a.x * f, a.y * f); }
	public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0.0f); }
}

public struct Vector3 {
	public float x, y, z;
	
	public Vector3 (float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}
	
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
}

public struct Quaternion {
	public float x, y, z, w;
	
	public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	
	public static Quaternion AngleAxis (float angle, Vector3 axis) {
		double half = angle * Math.PI / 360.0;
		float s = (float) (Math.Sin(half) / Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z));
		return new Quaternion { x = axis.x * s, y = axis.y * s, z = axis.z * s, w = (float) Math.Cos(half) };
	}
}

/// <summary>
/// Only translation and scale are kept: the GUI, its one user, is never rotated.
/// </summary>
public struct Matrix4x4 {
	internal Vector3 position, scale;
	
	public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) {
		return new Matrix4x4 { position = pos, scale = s };
	}
}

public struct Color {
	public float r, g, b, a;
	
	public Color (float r, float g, float b, float a) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}
	
	public static Color Lerp (Color a, Color b, float t) {
		t = Mathf.Clamp01(t);
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}

public struct Rect {
	public float x, y, width, height;
	
	public Rect (float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
	
	internal bool Contains (Vector2 point) {
		return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}
}

public struct Resolution {
	public int width, height;
}

public static class Mathf {
	public static float Abs (float f) { return Math.Abs(f); }
	public static float Sin (float f) { return (float) Math.Sin(f); }
	public static float Clamp (float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
	public static float Clamp01 (float value) { return Clamp(value, 0.0f, 1.0f); }
	public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
}

public static class Random {
	static readonly System.Random random = new System.Random();
	
	/// <summary>
	/// Unlike Unity, whose float Range can return max, this stub always stays below max, because
	/// NextDouble is below 1.
	/// </summary>
	public static float Range (float min, float max) {
		return min + (float) random.NextDouble() * (max - min);
	}
}
