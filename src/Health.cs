/*
 * Health pickup. Each time it is enabled, it rolls 4 in 10 for a big mesh worth 10 health,
 * otherwise a small one worth 5. Player contact adds that amount to the player, plays a sound and
 * destroys the object; the flag stops a second trigger before destruction completes.
 */
using UnityEngine;

public class Health : MonoBehaviour {
	public Mesh healthSmall;
	public Mesh healthBig;
	public MeshFilter meshFilter;


	bool isCollidered;
	public int count = 10;
	// Use this for initialization
	void Start () {
		isCollidered = false;
	}
	
	void OnEnable(){
		isCollidered = false;
		
		if (UnityEngine.Random.Range (0, 10) < 4) {
			count = 10;
			meshFilter.mesh = healthBig;
		} else {
			meshFilter.mesh = healthSmall;
			count = 5;
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals ("Player") && !isCollidered) {
			GameManager.Instance.mPlayer.AddBlood(count);
			SoundManager.Instance.PlaySoundByType(GameSoundType.PickUpHealth);
			isCollidered = true;
			Destroy(gameObject);
		}
	}
}
