/*
 * Clicking this object loads the scene at build index 0.
 */
using UnityEngine;

public class ButtonQuit : MonoBehaviour
{
	void OnMouseDown() {
		Application.LoadLevel(0);
	}
}
