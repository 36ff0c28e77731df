/*
 * Spins the object each frame about one local axis chosen by mRotAxis, by mRotSpeed degrees per
 * frame, so the speed depends on frame rate.
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour
{
    public RotAxis mRotAxis;
    public float mRotSpeed = 0.5f;

    // Use this for initialization
    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
        // A value outside these three cases leaves the object still.
        switch (mRotAxis)
        {
            case RotAxis.AxisX:
                transform.Rotate(Vector3.right, mRotSpeed);
                break;
            case RotAxis.AxisY:
                transform.Rotate(Vector3.up, mRotSpeed);
                break;
            case RotAxis.AxisZ:
                transform.Rotate(Vector3.forward, mRotSpeed);
                break;
        }
    }
}
