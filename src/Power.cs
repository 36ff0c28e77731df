/*
 * Power pickup. A mesh is chosen at random from powerMeshs once in Start, and not again on
 * re-enable. Player contact adds count power to the player, plays a sound and destroys the object;
 * the flag blocks repeat triggers before destruction completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Power : MonoBehaviour {

	public MeshFilter meshFilter;
	public List<Mesh> powerMeshs;
	bool isCollidered;
	public int count = 1;
	// Use this for initialization
	void Start () {
		isCollidered = false;
		if (powerMeshs.Count > 0) {
			meshFilter.mesh = powerMeshs[UnityEngine.Random.Range(0,powerMeshs.Count)];
		}
	}

	void OnEnable(){
		isCollidered = false;
		
	}
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals ("Player") && !isCollidered) {
			GameManager.Instance.mPlayer.AddPower(count);
			SoundManager.Instance.PlaySoundByType(GameSoundType.PickUpPower);

			isCollidered = true;
			Destroy(gameObject);
		}
	}
}
