/*
 * Civilian that takes a random mesh, runs straight ahead for mRunTime seconds, then stands until
 * it is removed. Removal comes after mLiftTime seconds, on touching a Water-tagged collider, or
 * when hurt, which scores, plays a death sound and leaves a blood effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class CivilianItem : Destructible
{
    #region Const Data
    #endregion

    #region Static Data
    #endregion

    #region Enum Data
    #endregion

    #region Public Data
    public MeshFilter mMeshFilter;
    public List<Mesh> mCivilianMeshs;
    public float mSpeed = 5.0f;
    public float mRunTime = 1.50f;
    public float mLiftTime = 45.0f;
    #endregion

    #region Private Data
    private bool isRun = true;  // run flag
    #endregion

    #region ManageLifeCycle
    public override void Initialize()
    {
        base.Initialize();

        // mCivilianMeshs needs at least one mesh; integer Random.Range excludes Count, so every
        // index picked is valid.
        mMeshFilter.mesh = mCivilianMeshs[Random.Range(0, mCivilianMeshs.Count)];

        Destroy(gameObject, mLiftTime);

        // Invoke calls StopRun by its name string, so renaming that method breaks the call without
        // an error.
        Invoke("StopRun", mRunTime);
    }
    #endregion

    #region Implement
    public override void Hurt()
    {
        base.Hurt();

        // create effect
        SoundManager.Instance.PlaySoundByType(GameSoundType.EnemyDie);
        Effects.Create(blood, transform.position, true);

        DestoryObj();
    }

    

    #endregion

    #region Custom
    void StopRun()
    {
        isRun = false;
    }
    #endregion

    #region Callback
    public override void UpdateState()
    {
        base.UpdateState();

        if (isRun)
        {
            transform.position += transform.forward * Time.deltaTime * mSpeed;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Water"))
        {
            DestoryObj();
        }
    }
    #endregion
}
