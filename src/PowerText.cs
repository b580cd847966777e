/*
 * Shows the power bar's total power, truncated, every half second.
 */
using UnityEngine;

public class PowerText : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		InvokeRepeating("updateText", 0.0f, 0.5f);
	}
	
	void updateText () {
		guiText.text = "" + (int) PowerBar.instance.GetPower();
	}
}
