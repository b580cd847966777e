using UnityEngine;

/// <summary>
/// Bobs the object above its start position by the terrain height at its cell, clamped to ±12.
/// </summary>
public class Wobbler : MonoBehaviour {
	
	public float scale = 0.008f;
	public float damping = 0.9f;
	
	TexCoord texCoord;
	Vector2 basePos;
	
	// Use this for initialization
	void Start () {
		texCoord = Terrain.instance.GetTexCoord(transform.position);
		basePos = transform.position;
	}
	
	void FixedUpdate() {
		Vector2 pos = basePos;
		pos.y += scale * Mathf.Clamp(Terrain.instance.GetHeight(texCoord), -12.0f, 12.0f);
		// Each step closes 10% of the gap to the target by default.
		pos = pos * (1.0f - damping) + (Vector2) transform.position * damping;
		transform.position = pos;
	}
	
}
