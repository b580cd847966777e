/*
 * Sums every generator's power each physics step, scales it, and slides the bar toward its start
 * position as it nears the goal. Reaching the goal sets the static win flag that others check and
 * shows the win screen.
 */
using UnityEngine;

public class PowerBar : MonoBehaviour {
	
	public static PowerBar instance;
	public static bool isWin = false;
	
	public float goalPower = 9001.0f;
	public float powerScaler = 10.0f;
	
	public GameObject winScreen;
	
	private float power;
	private float minX;
	private float maxX;
	private int texWidth;
	
	public float GetPower() {
		return power;
	}
	
	// Use this for initialization
	void Start () {
		instance = this;
		// The static flag outlives scene loads, so it is reset here.
		isWin = false;
		maxX = transform.position.x;
		minX = maxX - transform.localScale.x;
		texWidth = GetComponent<SpriteRenderer>().sprite.texture.width;
	}
	
	void FixedUpdate () {
		if (isWin)
			return;
		Generator[] generators = FindObjectsOfType<Generator>();
		power = 0.0f;
		foreach (Generator generator in generators) {
			power += generator.GetPower();
		}
		power *= powerScaler;
		if (power > goalPower) {
			power = goalPower;
			isWin = true;
			winScreen.SetActive(true);
		}
		Vector3 v = transform.position;
		
		float powerFactor = power/goalPower;
		v.x = Mathf.Lerp(minX, maxX, powerFactor);
		transform.position = v;
	}
}
