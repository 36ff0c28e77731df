/*
 * River hazard: on player contact it spawns a water explosion at the player, deals damage equal to
 * the player's healthMax, then destroys itself.
 */
using UnityEngine;

public class PlaneRiver : MonoBehaviour {
	public GameObject explosionWater;
	void Start () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals ("Player")) {
			
			Effects.Create(explosionWater, GameManager.Instance.GetPlayerCtrl().transform.position, true);
			GameManager.Instance.GetPlayerCtrl().Hurt(GameManager.Instance.GetPlayerCtrl().healthMax);
			Destroy(gameObject);
		}
	}
}
