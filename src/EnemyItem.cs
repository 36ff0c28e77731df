/*
 * Enemy that, each frame, turns its fire body toward a player within mLookAtArea and fires from
 * every fire point on a cooldown. With tank AI on, it also drives toward the player while staying
 * near its spawn point. LookAtPlayer runs before Fire, so bullets take this frame's aim. When
 * hurt, it scores, plays a death sound if isHuman, leaves a blood effect and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyItem : Destructible
{
    #region Const Data
    #endregion

    #region Static Data
    #endregion

    #region Enum Data
    #endregion

    #region Public Data
    [Header("Fire")]
    public Transform mFireBody;
    public List<Transform> mFirePoint;  // 발사 포인트
    public GameObject mBullet;		    // 만들 탄
    public GameObject muzzleFlash;	    // 발사할 때 폭발 섬광 만들 오브젝트

    public bool mIsLookAtPlayer;
    /// <summary>
    /// One range is used for aiming, firing and driving.
    /// </summary>
    public float mLookAtArea = 10;

    //---

    public float sourceRateOfFire;	// 탄 발사 간격을 정합니다.

    //--- tank

    [Header("TankAI")]
    public bool isEnableTankAI = false;
    public bool isHuman = false;

    //---

    public float mAreaLen = 5.0f;
    public float mRunSpeed = 2.0f;
    #endregion

    #region Private Data
    //---
    private Vector3 initPos;

    /// <summary>
    /// Countdown to the next volley; it starts at 0, so the first volley fires on the first frame
    /// in range.
    /// </summary>
    private float rateOfFire;		// 실제로 탄 발사 간격을 계산합니다.
    #endregion

    #region ManageLifeCycle
    public override void Initialize()
    {
        base.Initialize();
        // Spawn point that anchors the drive area used by RunAtPlayer.
        initPos = transform.position;
    }
    #endregion

    #region Implement
    public override void Hurt()
    {
        base.Hurt();

        if (isHuman)
        {
            SoundManager.Instance.PlaySoundByType(GameSoundType.EnemyDie);
        }
        Effects.Create(blood, transform.position, true);

        DestoryObj();
    }
    #endregion

    #region Custom

    public override void UpdateState()
    {
        base.UpdateState();

        LookAtPlayer();
        Fire();
        RunAtPlayer();
    }

    void Fire()
    {
        // set
        if (GameManager.Instance.mGameState != GameState.GameRun)
        {
            return;
        }

        // With no player, the range check is skipped and the countdown still runs.
        if (GameManager.Instance.mPlayer != null)
        {
            if (Vector3.Distance(transform.position, GameManager.Instance.mPlayer.gameObject.transform.position) > mLookAtArea)
            {
                return;
            }
        }

        // Clamped at 0 so the equality test below holds; for example, sourceRateOfFire 0.5 gives a
        // volley about every 0.5 s while in range. The countdown pauses while out of range.
        rateOfFire = Mathf.Max(0, rateOfFire - Time.deltaTime);
        if (rateOfFire == 0)
        {
            rateOfFire = sourceRateOfFire;

            for (int i = 0; i < mFirePoint.Count; i++)
            {

                GameObject bullet = Projectiles.Create(mBullet, mFirePoint[i].position);	// 탄을 만듭니다.
                // Every bullet takes mFireBody's rotation, so all fire points shoot in parallel.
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

    void LookAtPlayer()
    {
        // check flag
        if (!mIsLookAtPlayer)
        {
            return;
        }

        // check player
        if (GameManager.Instance.mPlayer == null)
        {
            return;
        }

        // magnitude
        float d = Vector3.Distance(transform.position, GameManager.Instance.mPlayer.gameObject.transform.position);
        if (d < mLookAtArea)
        {
            Vector3 target = GameManager.Instance.mPlayer.transform.position;
            // The target height matches the fire body, so it turns only around the vertical axis.
            target.y = mFireBody.position.y;
            mFireBody.LookAt(target);
        }
    }

    void RunAtPlayer()
    {
        // set
        if (GameManager.Instance.mGameState != GameState.GameRun)
        {
            return;
        }

        // check flag
        if (!isEnableTankAI)
        {
            return;
        }

        // check player
        if (GameManager.Instance.mPlayer == null)
        {
            return;
        }

        // Drives only while within mAreaLen of initPos on both x and z; with mAreaLen 5 it stops
        // once it is 5 units away along either axis, and nothing here moves it back.
        if (Mathf.Abs(transform.position.x - initPos.x) < mAreaLen)
        {
            if (Mathf.Abs(transform.position.z - initPos.z) < mAreaLen)
            {
                float d = Vector3.Distance(transform.position, GameManager.Instance.mPlayer.gameObject.transform.position);
                if (d < mLookAtArea)
                {
                    Vector3 target = GameManager.Instance.mPlayer.transform.position;
                    target.y = transform.position.y;
                    transform.LookAt(target);

                    // Moves toward the player at mRunSpeed units per second after facing it.
                    transform.position += transform.forward * Time.deltaTime * mRunSpeed;
                }
            }
        }
    }
    #endregion
}
