using UnityEngine;

/// <summary>
/// A car model shown in car select and the prize draw.
/// </summary>
public class Character : MonoBehaviour {

	public string id = "001";
	public bool isLock;
	/// <summary>
	/// The store price; empty until set, and a locked car is bought only when it is not empty.
	/// </summary>
	public string priceFormat = string.Empty;

	[SerializeField]
	Material lockMaterial;
	Material ownMaterial;

	void Awake () {
		ownMaterial = GetComponent<Renderer>().material;
	}

	public void UpdateCharacter () {
		GetComponent<Renderer>().material = isLock ? lockMaterial : ownMaterial;
	}

	public void SpeedUp () {
		GetComponent<RotateSelf>().mRotSpeed *= 4.0f;
	}
}
