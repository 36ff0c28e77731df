/*
 * Empty behaviour: Start and Update have no bodies, so attaching it does nothing beyond adding the
 * component.
 */
using UnityEngine;

public class EffectDestruction : MonoBehaviour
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

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region Implement

    #endregion

    #region Callback
    #endregion

    #region Custom
    #endregion
}
