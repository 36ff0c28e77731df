using UnityEngine;

/// <summary>
/// The player's car: drives forward during a run, turns while a turn button is held, tows its
/// chain ball, and ends the game once when its blood or power runs out.
/// </summary>
public class PlayerCtrl : MonoBehaviour {

	/// <summary>
	/// 0 until the run starts; CamRoot follows only while it is above 0.1.
	/// </summary>
	public float speed;
	public float healthMax = 20.0f;

	[SerializeField]
	ChainBall mChainBall;
	[SerializeField]
	float runSpeed = 8.0f;
	[SerializeField]
	float turnSpeed = 150.0f;
	[SerializeField]
	float powerMax = 10.0f;
	/// <summary>
	/// Power used per second of driving.
	/// </summary>
	[SerializeField]
	float powerCost = 0.2f;

	ChainBall chainBall;
	float blood;
	float power;
	bool isTurnLeft;
	bool isTurnRight;
	bool isOver;

	void Start () {
		blood = healthMax;
		power = powerMax;
		// The chain ball is not a child of the car, so ClearChainBall removes it with the car.
		chainBall = Instantiate(mChainBall, transform.position - transform.forward * 2.0f, transform.rotation);
		chainBall.SetHook(GetComponent<Rigidbody>());
	}

	void Update () {
		if (isOver || GameManager.Instance.mGameState != GameState.GameRun) {
			return;
		}
		speed = runSpeed;
		float turn = (isTurnRight ? 1 : 0) - (isTurnLeft ? 1 : 0);
		transform.Rotate(Vector3.up, turn * turnSpeed * Time.deltaTime);
		transform.position += transform.forward * speed * Time.deltaTime;

		power = Mathf.Max(0, power - powerCost * Time.deltaTime);
		GameManager.Instance.gamePanel.UpdatePowerBar(power / powerMax);
		CheckOver();
	}

	public void TurnLeft (bool isDown) {
		isTurnLeft = isDown;
	}

	public void TurnRight (bool isDown) {
		isTurnRight = isDown;
	}

	public void Hurt (float damage) {
		blood = Mathf.Max(0, blood - damage);
		GameManager.Instance.gamePanel.UpdateBloodBar(blood / healthMax, true);
		CheckOver();
	}

	public void AddBlood (int v) {
		blood = Mathf.Min(healthMax, blood + v);
		GameManager.Instance.gamePanel.UpdateBloodBar(blood / healthMax, true);
	}

	public void AddPower (int v) {
		power = Mathf.Min(powerMax, power + v);
		GameManager.Instance.gamePanel.UpdatePowerBar(power / powerMax, true);
	}

	public void ClearChainBall () {
		if (chainBall != null) {
			Destroy(chainBall.gameObject);
		}
	}

	void CheckOver () {
		if (isOver || GameManager.Instance.mGameState != GameState.GameRun || (blood > 0 && power > 0)) {
			return;
		}
		isOver = true;
		speed = 0;
		chainBall.StopBall();
		GameManager.Instance.GameOver();
	}
}
