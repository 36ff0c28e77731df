/*
 * Animates the object's local Y scale each frame by sampling the curve ac over time, keeping X and
 * Z at their starting values.
 */
using UnityEngine;

public class VoxAnim : MonoBehaviour
{
    public AnimationCurve ac;
    public float animSpeed = 1.0f;

    Vector3 myScale;
    float myTime;

    public bool randomTime = false;

    // Use this for initialization
    void Start()
    {
        myScale = transform.localScale;
        // A random start offsets time by 0 to 1 seconds so copies don't pulse in step.
        if (randomTime)
            myTime = Random.value;
    }

    // Update is called once per frame
    void Update()
    {
        myTime += Time.deltaTime;

        transform.localScale = new Vector3(myScale.x, myScale.y * ac.Evaluate(myTime * animSpeed), myScale.z);
    }
}
