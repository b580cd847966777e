/*
 * Placement mode entered when a purchase activates this object. It disables shop buttons and shows
 * blockers, then places the prefab on the first click that lands on free terrain outside every
 * blocker and leaves the mode.
 */
using UnityEngine;

public class ShopPlacer : MonoBehaviour {
	
	public Transform placedObjectPrefab;
	
	// Use this for initialization
	void OnEnable () {
		Buy.SetEnabled(false);
		Blocker.SetActiveAll(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown() {
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		TexCoord texCoord = Terrain.instance.GetTexCoord(mousePos);
		if (!Terrain.instance.IsBlocked(texCoord)) {
			bool overlapsBlocker = false;
			Blocker[] blockers = FindObjectsOfType<Blocker>();
			foreach (Blocker blocker in blockers) {
				if (blocker.collider2D.OverlapPoint(mousePos))
					overlapsBlocker = true;
			}
			if (!overlapsBlocker) {
				Transform placedObject = Instantiate(placedObjectPrefab) as Transform;
				Vector3 pos = mousePos;
				// Keeps the prefab's depth so only x and y come from the click.
				pos.z = placedObject.position.z;
				placedObject.position = pos;
				Buy.SetEnabled(true);
				Blocker.SetActiveAll(false);
				gameObject.SetActive(false);
			}
		}
	}
}
