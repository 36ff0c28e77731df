/*
 * Static factory for effect objects that parents each one under a shared _Effects object, so Reset
 * can clear them all. Initialize must run first, because Create, AddDestruction and Reset all use
 * parentObject. Create clones a prefab, given directly or by its Resources path, and can attach
 * DestroyOnParticlesDone. AddDestruction sizes a debris, burst and smoke emitter to an object's
 * mesh bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Effects : MonoBehaviour
{
    #region Const Data
    #endregion

    #region Static Data
    public static GameObject parentObject;
    #endregion

    #region Enum Data

    #endregion

    #region Public Data

    #endregion

    #region Private Data
    static Dictionary<string, int> mn;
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
    public static void Initialize()
    {
        // Reuses an _Effects object already in the scene before creating a new one.
        parentObject = GameObject.Find("_Effects");
        if (parentObject == null)
        {
            parentObject = new GameObject("_Effects");
        }

        Debug.Log("[Effects] Available...");
    }

    public static GameObject Create(string aPathToObject, Vector3 aPosition, bool autoDestroy)
    {
        GameObject obj = Resources.Load(aPathToObject) as GameObject;
        GameObject effect = Instantiate(obj) as GameObject;
        if (autoDestroy)
        {
            effect.AddComponent<DestroyOnParticlesDone>();
        }
        effect.transform.position = aPosition;

        // just for child data
        effect.transform.parent = parentObject.transform;

        return effect;
    }

    public static GameObject Create(GameObject obj, Vector3 aPosition, bool autoDestroy)
    {
        GameObject effect = Instantiate(obj) as GameObject;
        if (autoDestroy)
        {
            effect.AddComponent<DestroyOnParticlesDone>();
        }
        effect.transform.position = aPosition;

        // just for child data
        effect.transform.parent = parentObject.transform;

        return effect;
    }

    public static GameObject AddDestruction(GameObject anObject)
    {
        Bounds b = anObject.GetComponent<MeshRenderer>().bounds;
        Vector3 size = b.size;
        float mag = Vector3.Magnitude(size);
        // The particle count grows with the bounds diagonal, with a minimum of 5: size (2, 2, 1)
        // has magnitude 3, giving 6 of each kind, and a diagonal below 2.5 gives 5.
        int c = Mathf.Max(5, Mathf.RoundToInt(mag) * 2);
        int sc, bc, dc;
        sc = bc = dc = c;

        size *= 0.8f;

        GameObject obj = Resources.Load("Effects/Destruction") as GameObject;
        GameObject emitter = Instantiate(obj) as GameObject;
        ParticleSystem[] pss = emitter.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in pss)
        {
            ps.gameObject.transform.localScale = size;
            // Children are matched by exact name; any other system is only rescaled and is not
            // emitted from here.
            switch (ps.name)
            {
                case "DestructionDebris_PS":
                    ps.Emit(dc); break;
                case "DestructionBurst_PS":
                    ps.Emit(bc); break;
                case "DestructionSmoke_PS":
                    ps.Emit(sc); break;
            }
        }
        emitter.transform.position = b.center;
        // Moves the emitter from the bounds centre down by half the bounds height, which is their
        // base when the prefab is unrotated.
        emitter.transform.Translate(0, -b.size.y * 0.5f, 0);

        emitter.AddComponent<DestroyOnParticlesDone>();

        // just for child data
        emitter.transform.parent = parentObject.transform;

        return emitter;
    }

    // 리셋
    public static void Reset()
    {
        // The true argument includes inactive children; the result also holds parentObject itself,
        // hence the skip below.
        Transform[] imds = parentObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform imd in imds)
        {
            if (imd == parentObject.transform)
            {
                continue;
            }

            Destroy(imd.gameObject);
        }
    }
    #endregion

    #region Callback
    #endregion

    #region Custom
    #endregion
}
