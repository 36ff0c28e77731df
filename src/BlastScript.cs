using UnityEngine;

/// <summary>
/// Moves only in play mode, so in the editor Start always captures the placed position.
/// </summary>
[ExecuteInEditMode]
public class BlastScript : MonoBehaviour
{
    #region Const Data
    #endregion

    #region Static Data
    #endregion

    #region Enum Data
    #endregion

    #region Public Data
    public float timeToEndPosition = 0.2f;
    public float maxOffset = 10;
    public Vector3 direction = Vector3.up;
    #endregion

    #region Private Data
    float timer;
    private Vector3 sourcePosition;

    #endregion

    #region ManageLifeCycle

    // Use this for initialization
    void Start()
    {
        // Overwrites the inspector direction with the object's facing.
        direction = gameObject.transform.forward;
        sourcePosition = gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Application.isPlaying) return;
        timer = Mathf.Min(this.timeToEndPosition, this.timer + Time.deltaTime);
        float ratio = this.timer / this.timeToEndPosition;
        // Sine ease-out: moves maxOffset along the direction in timeToEndPosition seconds, then
        // holds.
        ratio = Mathf.Sin(ratio * Mathf.PI * 0.5f);
        gameObject.transform.position = sourcePosition + this.direction * (this.maxOffset * ratio);
    }
    #endregion

    #region Implement
    #endregion

    #region Callback
    #endregion

    #region Custom
    #endregion
}
