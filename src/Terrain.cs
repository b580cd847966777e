/*
 * Simulates a wave field with one cell per texture pixel and paints it into a private copy of the
 * sprite texture. Clicks and drags add impulses, oscillators write cells through SetPower,
 * generators read them through GetHeight, and calcWaves steps the field using three rotating
 * height buffers.
 */
using UnityEngine;

public struct TexCoord {
	public int x;
	public int y;
}

public class Terrain : MonoBehaviour {
	
	public static Terrain instance;
	
	public Color lowColor;
	public Color highColor;
	public float[] colorSteps;
	
	public float propagationSpeed = 0.95f;
	public float damping = 0.95f;
	public float impulsePower = 40.0f;
	public float impulseSharpness = 0.5f;
	public float calcWavesInterval = 0.035f;
	
	private Texture2D texture;
	private float calcWavesTimer = 0.0f;
	private float lastClickTime = 0.0f;
	private Vector2 prevDragMousePos;
	
	private float[,] impulses;
	private float[,] curr;
	private float[,] prev;
	private float[,] prevprev;
	private bool[,] blocked;
	
	void Awake() {
		instance = this;
		Sprite sprite = GetComponent<SpriteRenderer>().sprite;
		Texture2D origTexture = sprite.texture;
		// Works on a copy so pixel writes leave the shared source texture unchanged.
		Texture2D newTexture = Instantiate(origTexture) as Texture2D;
		Sprite newSprite = Sprite.Create(newTexture, sprite.rect, new Vector2(0.5f, 0.5f), 200.0f);
		texture = newSprite.texture;
		GetComponent<SpriteRenderer>().sprite = newSprite;
		
		impulses = new float[texture.width, texture.height];
		curr = new float[texture.width, texture.height];
		prev = new float[texture.width, texture.height];
		prevprev = new float[texture.width, texture.height];
		blocked = new bool[texture.width, texture.height];
		
		for (int x = 0; x < texture.width; x++) {
			for (int y = 0; y < texture.height; y++) {
				Color col = origTexture.GetPixel(x, y);
				texture.SetPixel(x, y, col);
				// Any visibly opaque source pixel becomes a wall that calcWaves skips.
				blocked[x, y] = col.a > 0.001;
			}
		}
	
	}
	
	// Use this for initialization
	void Start () {
	
		impulses[20, 30] = 100.0f;
	
	}
	
	// Update is called once per frame
	void Update () {
		// The timer resets rather than carrying over, so the two steps run at most once per frame.
		if (calcWavesTimer <= 0.0f) {
			calcWavesTimer = calcWavesInterval;
			calcWaves();
			calcWaves();
		}
		calcWavesTimer -= Time.deltaTime;
	}
	
	void OnMouseDown() {
		
		if (Input.touchCount >= 2) {
			return;
		}
		
		prevDragMousePos = Input.mousePosition;

		// Clicks within 0.3 s of the last full click are halved, so clicks at 0, 0.2 and 0.35 s
		// give full, half, full.
		float power = impulsePower;
		if (Time.time - lastClickTime < 0.3f)
		{
			power *= 0.5f;
		} else
		{
			lastClickTime = Time.time;
		}
		
		applyImpulseAtCursor(power);
	}
	
	void OnMouseDrag() {
		
		if (Input.touchCount >= 2) {
			return;
		}
	
		// Strength follows screen-relative movement: a tenth of the width gives 40 × 1.5 × 0.1 × 9
		// = 54 by default.
		Vector2 mouseDelta = ((Vector2)Input.mousePosition) - prevDragMousePos;
		mouseDelta.x /= Screen.currentResolution.width;
		mouseDelta.y /= Screen.currentResolution.height;
		float multiplier = 1.5f * mouseDelta.magnitude;
		applyImpulseAtCursor(impulsePower * multiplier * 9.0f);
		prevDragMousePos = Input.mousePosition;
	}
	
	public float GetHeight(TexCoord texCoord) {
		return curr[texCoord.x, texCoord.y];
	}
	
	/// <summary>
	/// Local x from -0.5 to 0.5 spans the width, and the local origin lands on the centre cell.
	/// Results may fall outside the grid.
	/// </summary>
	public TexCoord GetTexCoord(Vector3 worldPos) {
		Vector3 localPos = transform.InverseTransformPoint(worldPos);
		TexCoord texCoord;
		texCoord.x = (int)((localPos.x + 0.5f) * texture.width);
		texCoord.y = (int)((localPos.y/texture.height * texture.width + 0.5f) * texture.height);
		return texCoord;
	}
	
	public bool IsBlocked(TexCoord coord) {
		if (coord.x < 0 || coord.y < 0 || coord.x >= texture.width || coord.y >= texture.height)
			return true;
		return blocked[coord.x, coord.y];
	}
	
	public void SetPower(TexCoord coord, float power) {
		prev[coord.x, coord.y] = power;
	}
	
	/// <summary>
	/// Touching starts the timer even after a win.
	/// </summary>
	void applyImpulseAtCursor(float power) {
		Timer.running = true;
		
		if (PowerBar.isWin)
			return;
		
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		TexCoord texCoord = GetTexCoord(mousePos);
		if (texCoord.x < 0 || texCoord.y < 0 ||
			texCoord.x > texture.width - 1 || texCoord.y > texture.height - 1)
			return;
		impulses[texCoord.x, texCoord.y] += power;
	}
	
	void calcWaves() {
		for (int x = 1; x < texture.width - 1; x++) {
			for (int y = 1; y < texture.height - 1; y++) {
				if (blocked[x, y])
					continue;
				// Discrete wave equation built from the two previous fields and their neighbours.
				// Border cells are never updated.
				curr[x, y] =
					2 * prev[x, y] - prevprev[x, y]
					+ 0.5f * propagationSpeed * (prev[x - 1, y] - 2 * prev[x, y] + prev[x + 1, y])
					+ 0.5f * propagationSpeed * (prev[x, y - 1] - 2 * prev[x, y] + prev[x, y + 1]);
				
				// By default half of a pending impulse is released per step, so 40 adds 20, then
				// 10, then 5.
				curr[x, y] += impulses[x, y] * impulseSharpness;
				impulses[x, y] -= impulses[x, y] * impulseSharpness;
				curr[x, y] *= damping;
				
				// Maps -1..1 to 0..1, then snaps to the nearest colorSteps entry.
				float curVal = Mathf.Clamp01(curr[x, y] * 0.5f + 0.5f);
				
				float snapped = -1.0f;
				foreach (float step in colorSteps) {
					if (snapped == -1.0f || Mathf.Abs(curVal - step) < Mathf.Abs(curVal - snapped))
						snapped = step;
				}
				curVal = snapped;
				
				texture.SetPixel(x, y, Color.Lerp(lowColor, highColor, curVal));
			}
		}
		texture.Apply();
		
		// Rotates the buffers without allocating. curr reuses the oldest field, which GetHeight
		// reads until the next step.
		float[,] tmp = prevprev;
		prevprev = prev;
		prev = curr;
		curr = tmp;
		
	}
}
