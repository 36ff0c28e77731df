/*
 * Starts the stopped particle systems on this object and its children, either on Start when
 * isAutoPlay is set or whenever PlayInChildren is called.
 */
using UnityEngine;

public class EffectPlayInChildren : MonoBehaviour 
{
    #region Const Data
    #endregion

    #region Static Data

    #endregion

    #region Enum Data

    #endregion

    #region Public Data
    public bool isAutoPlay;
    #endregion

    #region Private Data
    #endregion

    #region ManageLifeCycle
    void Start()
    {
        if (isAutoPlay)
        {
            PlayInChildren();
        }
    }
    #endregion

    #region Implement
    #endregion

    #region Callback
    #endregion

    #region Custom
    public void PlayInChildren()
    {
        // Inactive children are not included, and only stopped systems are played, so running or
        // paused ones are left alone.
        ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            if (particle.isStopped)
            {
                particle.Play();
            }
        }
    }
    #endregion
}
