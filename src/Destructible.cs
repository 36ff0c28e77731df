/*
 * Base for hittable scenery: Initialize can lay a floor prefab under the object, Hurt marks it
 * hurt and adds myScore to the game score, and DestoryObj destroys the object after calling the
 * base version.
 */
using UnityEngine;

public class Destructible : Avatar
{
    #region Const Data
    #endregion

    #region Static Data
    #endregion

    #region Enum Data
    #endregion

    #region Public Data
    [Header("common destory effect")]
    public GameObject blood;

    //---
    public Renderer meshRenderer;
    public GameObject houseFloor;
    public float mAttackDamage;
    /// <summary>
    /// Set by Hurt and cleared by Initialize; subclasses read it to ignore repeated hits.
    /// </summary>
    protected bool isHurt;

    public int myScore = 1;    
    public int destructionWeight = 1;
    #endregion

    #region Private Data
    #endregion

    #region ManageLifeCycle
    public override void Initialize()
    {
        base.Initialize();

        if(houseFloor != null)
        {
            GameObject floor = Instantiate(houseFloor);
            Vector3 bVol;
            // meshRenderer, when set, sizes the floor; otherwise this object's own Renderer is
            // used.
            if (meshRenderer != null)
            {
                bVol = meshRenderer.bounds.size;
            }
            else
            {
                bVol = gameObject.GetComponent<Renderer>().bounds.size;
            }


            floor.transform.position = transform.position;
            // The floor is parented beside the object rather than under it, so it stays after the
            // object is destroyed.
            floor.transform.parent = gameObject.transform.parent;
            floor.transform.localScale = new Vector3(bVol.x, 1.0f, bVol.z);

        }

        isHurt = false;  
    }
    #endregion

    #region Implement
    
    public override void Hurt()
    {
        isHurt = true;

        GameManager.Instance.AddScore(myScore);
    }

    public override void DestoryObj()
    {
        base.DestoryObj();

        Destroy(gameObject);
    }
    #endregion

    #region Custom
    #endregion
}
