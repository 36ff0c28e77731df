using UnityEngine;

/// <summary>
/// Keeps every bullet under one "_Projectiles" object, as Civilians does for civilians.
/// </summary>
public class Projectiles : MonoBehaviour {

	public static GameObject parentObject;

	/// <summary>
	/// Call before Create, which uses parentObject without a null check.
	/// </summary>
	public static void Initialize () {
		parentObject = GameObject.Find("_Projectiles");

		if (parentObject == null) {
			parentObject = new GameObject("_Projectiles");
		}
		Debug.Log("[Projectiles] Available...");
	}

	public static GameObject Create(GameObject obj, Vector3 aPosition) {
		GameObject newObject = (GameObject) Instantiate(obj);
		newObject.transform.position = aPosition;
		newObject.transform.parent = parentObject.transform;

		return newObject;
	}
}
