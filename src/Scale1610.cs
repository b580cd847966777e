using UnityEngine;

/// <summary>
/// Rescales width so the object covers a 16:10 area at the current screen height.
/// </summary>
public class Scale1610 : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		float wantedWidth = Screen.height * 1.6f;
		Vector3 scale = transform.localScale;
		// On a 16:9 screen this shrinks x by 1.6/1.778, about 0.9.
		scale.x *= wantedWidth / Screen.width;
		transform.localScale = scale;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
