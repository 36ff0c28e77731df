/*
 * Advances its particle systems by unscaled real time each frame, so they keep playing while
 * Time.timeScale is slowed or zero.
 */
using UnityEngine;

public class ParticlesIgnoreTimeScale : MonoBehaviour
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
    private ParticleSystem[] systems;
    #endregion

    #region ManageLifeCycle
    void Awake()
    {
        // Collected once in Awake, so systems added later are not advanced.
        systems = GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        foreach (ParticleSystem system in systems)
        {
            system.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
    #endregion

    #region Implement
    #endregion

    #region Callback
    #endregion

    #region Custom
    #endregion
}
