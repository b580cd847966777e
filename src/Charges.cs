/*
 * Gains charges every 0.75 s in proportion to total power, capped at 9999 and never below 0, and
 * shows the whole number.
 */
using UnityEngine;

public class Charges : MonoBehaviour {
	
	public static Charges instance;
	
	public float chargesGainRate = 0.003f;
	
	private float charges;

	void Awake() {
		instance = this;
	}
	
	public void RemoveCharges(int cost) {
		charges -= cost;
		if (charges < 0.0f)
			charges = 0.0f;
	}
	
	public int GetCharges() {
		return (int) charges;
	}
	
	void Start() {
		charges = 0.0f;
		InvokeRepeating("updateCredits", 0.0f, 0.75f);
	}
	
	void updateCredits() {
		if (PowerBar.isWin)
			return;
		// With the default rate, 1000 power adds 3 per tick.
		charges += chargesGainRate * PowerBar.instance.GetPower();
		if (charges > 9999.0f)
			charges = 9999.0f;
		guiText.text = "" + (int) charges;
	}
}
