/*
 * Shop button that charges an escalating price from cost and activates the placer. An overlay
 * shows while the current price is unaffordable.
 */
using UnityEngine;

public class Buy : MonoBehaviour {
	
	public int[] cost;
	public GameObject overlay;
	public GameObject shopPlacer;
	public GUIText priceText;
	
	int costIndex;
	
	public static void SetEnabled(bool isEnabled) {
		Buy[] buyButtons = FindObjectsOfType<Buy>();
		foreach (Buy buy in buyButtons) {
			buy.collider2D.enabled = isEnabled;
		}
	}
	
	void Start () {
		priceText.text = "" + cost[0];
	}
	
	void FixedUpdate () {
		overlay.renderer.enabled = !canAfford();
	}
	
	bool canAfford() {
		return Charges.instance.GetCharges() >= cost[costIndex];
	}
	
	void OnMouseDown() {
		if (PowerBar.isWin)
			return;
		if (Input.touchCount > 1)
			return;
		if (!canAfford())
			return;
		Charges.instance.RemoveCharges(cost[costIndex]);
		// The price advances with each purchase and then sticks at the last entry, so cost {5, 10}
		// charges 5, then 10 every time after.
		costIndex++;
		if (costIndex > cost.Length - 1)
			costIndex = cost.Length - 1;
		priceText.text = "" + cost[costIndex];
		shopPlacer.SetActive(true);
	}
}
