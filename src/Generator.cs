/*
 * Turns terrain motion at its cell into power. Every 0.12 s it adds the absolute height times the
 * gain, then decays, and the spinner turns at power × 1.8 degrees per second.
 */
using UnityEngine;

public class Generator : MonoBehaviour {
	
	public Transform spinner = null;
	public float powerGainFactor = 0.1f;
	public float powerDecayFactor = 0.95f;
	
	public TexCoord texCoord;
	
	private float power = 0.0f;
	private float spinSpeed = 0.0f;
	
	private float spinnerAngle;
	
	private float prevEnergy;
	
	public float GetPower() {
		return power;
	}
	
	void Start () {
		texCoord = Terrain.instance.GetTexCoord(transform.position);
		spinnerAngle = Random.Range(0.0f, 360.0f);
		setSpinnerAngle(spinnerAngle);
		InvokeRepeating("updatePower", 0.01f, 0.12f);
	}

	void Update () {
	
		spinnerAngle -= power * 1.8f * Time.deltaTime;
		setSpinnerAngle(spinnerAngle);
		
	}
	
	void updatePower() {
		float energy = Terrain.instance.GetHeight(texCoord);
		// With a constant height a, power settles at 1.9a by default, since p = (p + 0.1a) × 0.95.
		power += Mathf.Abs(energy) * powerGainFactor;
		power *= powerDecayFactor;
		prevEnergy = energy;
	}
	
	void setSpinnerAngle(float angle) {
		spinner.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}
}
