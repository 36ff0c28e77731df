/*
 * Destructible prop that, when hurt, scores through Destructible, spawns its blood prefab or,
 * without one, a destruction burst sized to its mesh bounds, and then destroys itself.
 */
using UnityEngine;

public class StaticItem : Destructible
{
    #region Const Data
    #endregion

    #region Static Data
    #endregion

    #region Enum Data
    #endregion

    #region Public Data
    #endregion

    #region Private Data
    #endregion

    #region ManageLifeCycle
    public override void Initialize()
    {
        base.Initialize();
    }
    #endregion

    #region Implement
    public override void Hurt()
    {
        base.Hurt();

        if (blood == null)
        {
            // This fallback needs a MeshRenderer on the object.
            Effects.AddDestruction(gameObject);            
        }
        else
        {
            Effects.Create(blood, transform.position, true);            
        }

        DestoryObj();
    }
    #endregion

    #region Custom
    #endregion
}
