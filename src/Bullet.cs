/*
 * Projectile that moves along its own forward axis at flySpeed units per second and destroys
 * itself after lifeTime seconds. On touching "Ground" it spawns the optional effect and keeps
 * going. On touching "Player" it deals mAttackDamage through GameManager and is removed.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public bool isFriend;

	public float lifeTime;


	public float flySpeed;

	public GameObject onGroundExp;

    public float mAttackDamage = 1;

	void Start () {
		Destroy (gameObject, lifeTime);
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.position += this.transform.rotation * Vector3.forward * flySpeed * Time.deltaTime;
	}

	void OnTriggerEnter(Collider other){
		if (other.tag.Equals("Ground")){
            if (onGroundExp != null) {
                Effects.Create(onGroundExp,transform.position, true);
            }
		}else if(other.tag.Equals("Player")) {
            GameManager.Instance.GetPlayerCtrl().Hurt(mAttackDamage);
            Destroy(gameObject);
        }else if(other.tag.Equals("RoadCar")){
		}
	}
}
