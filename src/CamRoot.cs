/*
 * Camera rig that eases Camera.main's orthographic size toward a target that ZoomIn and ZoomOut
 * set. It also follows the player on X and Z while holding Y at 0.
 */
using UnityEngine;

public class CamRoot : MonoBehaviour {
	public static CamRoot Instance;

	public float startSize =6.25f;

	public float runSize = 8.25f;

	public float endSize = 6.25f;

	public float sizeSpeed = 3;
	
	private float xVelocity;
	private float yVelocity;
	private float zVelocity;

	private float currentSize;
	private float targetSize;

	private Transform player;

	private Vector3 cameraPos;
	private Vector3 playerPos;

	// Use this for initialization
	void Start () {
		Instance = this;
		player = GameManager.Instance.mPlayer.transform;
				currentSize = startSize;
		targetSize = currentSize;
		Camera.main.orthographicSize = currentSize;
	}

	void LateUpdate () {
		currentSize = Camera.main.orthographicSize;
		// Lerping by deltaTime*sizeSpeed gives exponential easing. For example, at 60 fps with
		// sizeSpeed 3, each frame closes 5% of the remaining gap.
		Camera.main.orthographicSize = Mathf.Lerp(currentSize, targetSize, Time.deltaTime*sizeSpeed);

		if(GameManager.Instance.mPlayer==null)
			return;
		
		if(player==null){
			player = GameManager.Instance.mPlayer.transform;
		}else{
			cameraPos = transform.position;
			playerPos =player.position;

			// Below a speed of 0.1 the rig holds its X and Z. Above it, the smooth time is
			// 0.01/speed, so a faster player gets a tighter follow; speed 2 gives 0.005 s.
			if(GameManager.Instance.mPlayer.speed>0.1f){
				cameraPos.x = Mathf.SmoothDamp (cameraPos.x, playerPos.x, ref xVelocity, (0.01f)/GameManager.Instance.mPlayer.speed);
				cameraPos.y = 0.0f;
				cameraPos.z = Mathf.SmoothDamp (cameraPos.z, playerPos.z, ref zVelocity, (0.01f)/GameManager.Instance.mPlayer.speed);
			}

			transform.position = cameraPos;
		}
	}

	public void ZoomIn(){
		targetSize = endSize;
	}

	public void ZoomOut(){
		targetSize = runSize;
	}
}
