using UnityEngine;

public class HighscoreButton : MonoBehaviour
{
	public bool showPostForm;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseDown() {
		// The static flag survives the load and picks the post form or the score list.
		Highscore.showPost = showPostForm;
		Application.LoadLevel(2);
	}
}
