/*
 * SetHook attaches the chain's first joint to a given body, and StopBall raises the ball's drag to
 * 10 to slow it.
 */
using UnityEngine;

public class ChainBall : MonoBehaviour {
	public ConfigurableJoint mChainFirstJoint;
	public Rigidbody mBall;
	// Use this for initialization
	void Start () {
	}
	
	public void StopBall(){
		mBall.drag = 10.0f;
	}
	
	public void SetHook(Rigidbody hookBody){
		mChainFirstJoint.connectedBody = hookBody;
	}
}
