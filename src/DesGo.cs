using UnityEngine;

public class DesGo : MonoBehaviour
{
    public float lifeTime = 5.5f;

    // Use this for initialization
    void Start ()
    {
        // Removes the whole object lifeTime seconds after Start, 5.5 by default.
        Destroy(gameObject, lifeTime);
    }
}
