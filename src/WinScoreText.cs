using UnityEngine;

/// <summary>
/// Copies the timer's displayed text, so times past ten minutes show as "&gt;10 min".
/// </summary>
public class WinScoreText : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		guiText.text = GameObject.Find("Timer").guiText.text;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
