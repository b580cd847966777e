/*
 * Drives the terrain cell under it with a sine wave every 0.04 s by writing the previous-step
 * buffer, and moves its Oscillator child in step.
 */
using UnityEngine;

public class Oscillomatic : MonoBehaviour {
	
	public float amplitude = 70.0f;
	public float speed = 3.0f;
	
	TexCoord texCoord;
	Transform oscillator;
	float startTime;
	
	// Use this for initialization
	void Start () {
		texCoord = Terrain.instance.GetTexCoord(transform.position);
		oscillator = transform.FindChild("Oscillator");
		startTime = Time.time;
		InvokeRepeating("oscillate", 0.05f, 0.04f);
	}
	
	void oscillate() {
		float height = amplitude * Mathf.Sin((Time.time - startTime) * speed);
		Terrain.instance.SetPower(texCoord, height);
		
		// Move oscillator up and down.
		Vector2 oscillatorPos = oscillator.localPosition;
		// The default amplitude of 70 moves the child by up to 0.049.
		oscillatorPos.y = height * 0.0007f;
		oscillator.localPosition = oscillatorPos;
	}
}
