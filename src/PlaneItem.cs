/*
 * Flying enemy that each frame turns toward the player at a limited rate, keeps moving forward at
 * speed, and fires from its fire points on the same cooldown scheme as EnemyItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneItem : Avatar
{
    #region Const Data
    #endregion

    #region Static Data
    #endregion

    #region Enum Data
    #endregion

    #region Public Data
    public float speed = 15.0f;
    public float rotSpeed = 90.0f;
    public float smoothTime = 0.30f;
    public int myScore = 1;
    public float ps = 0.05f;
    public float atk = 20.0f;

    public GameObject blood;

    [Header("Fire")]
    public Transform mFireBody;
    public List<Transform> mFirePoint;  // 발사 포인트
    public GameObject mBullet;		    // 만들 탄
    public GameObject muzzleFlash;	    // 발사할 때 폭발 섬광 만들 오브젝트

    public bool mIsLookAtPlayer;
    public float mLookAtArea = 10;

    //---

    public float sourceRateOfFire;	// 탄 발사 간격을 정합니다.
    #endregion

    #region Private Data
    private Vector3 target;

    //---

    private float rateOfFire;		// 실제로 탄 발사 간격을 계산합니다.
    #endregion

    #region ManageLifeCycle
    public override void Initialize()
    {
        base.Initialize();
    }
    #endregion

    #region Implement
    public override void UpdateState()
    {
        base.UpdateState();

        if (GameManager.Instance.mPlayer == null)
        {
            return;
        }

        Vector3 relativePos = GameManager.Instance.mPlayer.transform.position - transform.position;
        // Zeroing y steers on the horizontal plane, so the plane levels out instead of climbing or
        // diving toward the player.
        relativePos.y = 0;

        // rotSpeed is in degrees per second; RotateTowards takes radians.
        float step = rotSpeed * Mathf.Deg2Rad * Time.deltaTime;
        // For example, rotSpeed 90 at 60 frames per second turns about 1.5 degrees per frame; with
        // a zero magnitude delta, the unit forward stays unit length.
        Vector3 newDir = Vector3.RotateTowards(transform.forward, relativePos, step, 0);
        Debug.DrawRay(transform.position, newDir, Color.red);
        transform.rotation = Quaternion.LookRotation(newDir);

        // It keeps moving while a player exists; with the defaults its tightest turn has a radius
        // of about 15 / 1.57 ≈ 9.5 units, so it passes the player and loops back.
        transform.position += transform.forward * speed * Time.deltaTime;

        Fire();
    }
    #endregion

    #region Custom
    void Fire()
    {
        // set
        if (GameManager.Instance.mGameState != GameState.GameRun)
        {
            return;
        }

        if (GameManager.Instance.mPlayer != null)
        {
            if (Vector3.Distance(transform.position, GameManager.Instance.mPlayer.gameObject.transform.position) > mLookAtArea)
            {
                return;
            }
        }

        rateOfFire = Mathf.Max(0, rateOfFire - Time.deltaTime);
        // The countdown starts at 0, so the first volley fires on the first frame in range; with
        // no player, the range check is skipped.
        if (rateOfFire == 0)
        {
            rateOfFire = sourceRateOfFire;

            for (int i = 0; i < mFirePoint.Count; i++)
            {

                GameObject bullet = Projectiles.Create(mBullet, mFirePoint[i].position);	// 탄을 만듭니다.
                // Bullets take mFireBody's rotation, not the fire point's.
                bullet.transform.rotation = mFireBody.rotation;

                if (mFirePoint[i].GetComponent<AudioSource>() != null)
                {
                    mFirePoint[i].GetComponent<AudioSource>().Play();
                }

                if (muzzleFlash != null)
                {
                    Effects.Create(muzzleFlash, mFirePoint[i].position, true);	// 발사할 때 섬광 효과가 나타나도록 합니다.
                }
            }
        }
    }
    #endregion

    #region Callback
    #endregion
}
