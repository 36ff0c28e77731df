/*
 * Shake sets a timer to 1. While the timer is positive, Update offsets the start local position in
 * a random direction, scaled by the curve at the timer value times spread, and counts the timer
 * down at m per second.
 */
using UnityEngine;

public class CamShake : MonoBehaviour {

	public static CamShake cs;

	private Vector3 myLocalPos;
	public AnimationCurve ac;
	public float myTime;
	public float spread = 1.0f;
	public float m = 1f;




	void Start(){
		cs = this;
		myLocalPos = transform.localPosition;
	}
	
	public void Shake(float v){
		myTime = 1;
		spread = v;
	}

	void Update(){
		if(myTime > 0){
			transform.localPosition = myLocalPos + Random.onUnitSphere * ac.Evaluate(myTime) * spread;
			myTime -= Time.deltaTime * m;
		}
	}





}
