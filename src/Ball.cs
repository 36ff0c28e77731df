using UnityEngine;

public class Ball : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider coll){
		// Every Monster or Civilian collider must carry a Destructible, or this throws.
		if (coll.tag=="Monster" || coll.tag=="Civilian") {
            coll.GetComponent<Destructible>().Hurt();
		} 
	}
}
