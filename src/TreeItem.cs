/*
 * Destructible tree: a hit scores through Destructible, spawns a destruction burst sized to its
 * MeshRenderer bounds, and destroys the tree.
 */
using UnityEngine;

public class TreeItem : Destructible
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

        Effects.AddDestruction(gameObject);

        DestoryObj();
    }
    #endregion

    #region Custom
    #endregion
}
