using UnityEngine;

public class Button : MonoBehaviour {
	
	/// <summary>
	/// Hover colour read from the GUITexture in Awake, restored on enter.
	/// </summary>
	Color initialColor;
	
	// Use this for initialization
	void Awake () {
		// Objects without a GUITexture skip this, so initialColor stays default.
		if (guiTexture)
		{
			initialColor = guiTexture.color;
			// Hide "hover" graphics
			guiTexture.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Hover state is shown by either a SpriteRenderer or a GUITexture, whichever the object has.
	/// </summary>
	void OnMouseEnter()
	{
		// Show "hover" graphics
		if (GetComponent<SpriteRenderer>())
			GetComponent<SpriteRenderer>().enabled = true;
		if (guiTexture)
			guiTexture.color = initialColor;
	}
	
	void OnMouseExit()
	{
		// Hide "hover" graphics
		if (GetComponent<SpriteRenderer>())
			GetComponent<SpriteRenderer>().enabled = false;
		if (guiTexture)
			guiTexture.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}
}
