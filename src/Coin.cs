using UnityEngine;

public class Coin : MonoBehaviour {

	bool isCollidered;
	public int count = 1;
	// Use this for initialization
	void Start () {
	    isCollidered = false;        
	}

	void OnEnable(){
		isCollidered = false;
	}
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The flag keeps a second trigger in the same frame, before Destroy takes effect, from paying
	/// coins twice.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals ("Player") && !isCollidered) {
			GameManager.Instance.UpdateCoin(count);
			SoundManager.Instance.PlaySoundByType(GameSoundType.PickUpCoin);
			isCollidered = true;
			Destroy(gameObject);
		}
	}
}
