/*
 * Clicking this object loads the scene at build index 1.
 */
using UnityEngine;

public class ButtonStart : MonoBehaviour
{
	void OnMouseDown() {
		Application.LoadLevel(1);
	}
}
