/*
 * Scales the text font with camera height and moves its x to suit the aspect ratio.
 */
using UnityEngine;

public class TextScaler : MonoBehaviour {
	
	int fontSize;
	
	// Use this for initialization
	void Start () {
		fontSize = guiText.fontSize;
		updateSize();
		
		Vector3 pos = transform.position;
		// On 16:10 screens x stays put, while at 16:9 an x of 1 moves to 0.95.
		pos.x = pos.x * 2.0f - 1.0f;
		pos.x /= (float)Screen.width/(float)Screen.height;
		pos.x *= 1.6f;
		pos.x = pos.x * 0.5f + 0.5f;
		transform.position = pos;
	}
	
	void FixedUpdate () {
		updateSize();
	}
	
	void updateSize() {
		
		guiText.fontSize = (int) (fontSize * Camera.main.pixelHeight / 500.0f);
	}
}
