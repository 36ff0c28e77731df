/*
 * Static helper that spawns objects under a shared "_Civilians" parent and can clear them all.
 * Initialize must run before Create or Reset.
 */
using UnityEngine;


public class Civilians : MonoBehaviour {
	
	public static GameObject parentObject;
	
	public static void Initialize () {
		parentObject = GameObject.Find("_Civilians");
		
		if (parentObject == null) {
			parentObject = new GameObject("_Civilians");
		}
		Debug.Log("[Civilians] Available...");
	}
	
	public static GameObject Create(GameObject obj, Vector3 aPosition) {
		GameObject newObject = (GameObject) Instantiate(obj);
		newObject.transform.position = aPosition;
		newObject.transform.parent = parentObject.transform;		

		return newObject;
	}
	
	public static void Reset() {
		Transform[] transformArray = parentObject.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform a in transformArray) {
			// GetComponentsInChildren also returns the parent's own transform, so it is skipped.
			// Inactive children are included because of the true argument.
			if (a == parentObject.transform) continue;
			Destroy(a.gameObject);
		}
	}
}
