using UnityEngine;

public class Blocker : MonoBehaviour
{
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Shows or hides every Blocker in the scene; both the sprite and the collider are toggled so
	/// hidden blockers also stop catching clicks.
	/// </summary>
	public static void SetActiveAll(bool isActive)
	{
		// Activate blockers
		foreach (Blocker blocker in FindObjectsOfType<Blocker>())
		{
			blocker.GetComponent<SpriteRenderer>().enabled = isActive;
			blocker.collider2D.enabled = isActive;
		}
	}
}
