/*
 * Building that scores once when hit and, if heavy enough, collapses by sinking into the ground in
 * steps before removing itself. Hurt calls SetDestruction, which spawns civilians, shakes the
 * camera, creates a dust emitter the size of the footprint, sets minY and enters Destruction.
 * UpdateState then alternates Shake and Fall: each damped noise shake ends in SetFall, and each
 * one-unit eased drop lowers sourcePosition and calls AddShake. Once the building has sunk its
 * full renderer height, DestoryObj stops the emitter and may drop a pickup.
 */
using UnityEngine;

public class BuildingItem : Destructible
{
    #region Const Data
    #endregion

    #region Static Data
    #endregion

    #region Enum Data
    public enum States
    {
        Idle,
        Shake,
        Destruction,
    }
    #endregion

    #region Public Data
    [Header("States")]
    public States state;

    public GameObject mCivilian;

    public GameObject mPickUpCoin;
    public GameObject mPickUpHealth;
    public GameObject mPickUpPower;
    
    #endregion

    #region Private Data
    /// <summary>
    /// Length of one shake pass; SetFall lowers it to 0.2 s when the collapse starts.
    /// </summary>
    private float shakeMaxTime = 0.3f;
    private Vector3 shakeOffset = Vector3.zero;
    private Vector3 shakeStart = Vector3.zero;
    private float speed = 30.0f;
    private float shakeTimer;

    private float fallTime;
    private float sourceFallTime = 0.1f;

    /// <summary>
    /// Shared baseline: Shake offsets around it, and Fall drops below it and then lowers its y by
    /// one unit.
    /// </summary>
    private Vector3 sourcePosition;

    //---

    private GameObject destructionEmitter;
    private Bounds bounds;

    /// <summary>
    /// Removal height: the source y minus the renderer's height.
    /// </summary>
    private float minY;
    #endregion

    #region ManageLifeCycle
    public override void Initialize()
    {
        base.Initialize();

        sourcePosition = gameObject.transform.position;

        isHurt = false;
    }
    #endregion

    #region Implement
    //========== Implement ==========
    public override void UpdateState()
    {
        base.UpdateState();

        switch (state)
        {
            case States.Shake:
                break;
            case States.Destruction:
                // Before the first AddShake, shakeOffset is still zero, so the first pass only
                // holds the building still for 0.2 s.
                if (shakeTimer < shakeMaxTime)
                {
                    Shake();
                }
                else if (fallTime < sourceFallTime)
                {
                    Fall();
                }

                // For example, a building 5 units tall is removed at the end of its fifth drop,
                // about 5 × 0.3 s into the collapse.
                if (gameObject.transform.position.y <= minY)
                {
                    DestoryObj();
                }

                break;
        }
    }

    public override void Hurt()
    {
        // Destructible.Hurt sets isHurt, so later hits are ignored, even on buildings too light to
        // collapse.
        if (isHurt) return;

        base.Hurt();

        if (GetComponent<RandomAudioClip>() != null)
        {
            GetComponent<RandomAudioClip>().Play();
        }
        
        if (destructionWeight >= 10)
        {
            // Integer Random.Range excludes the upper bound, so 2 to 4 civilians are spawned.
            SpawnCivilian(Random.Range(2, 5));
            CamShake.cs.Shake(0.5f);
            SetDestruction();
        }
    }

    public override void DestoryObj()
    {
        base.DestoryObj();
        // Stopping emission lets the emitter remove itself once its particles die out.
        destructionEmitter.GetComponent<ParticleSystem>().Stop();
        destructionEmitter.AddComponent<DestroyOnParticlesDone>();

        SpawnPickUp();
    }

    
    #endregion

    #region Custom
    void SpawnCivilian(int anAmount)
    {
        if (mCivilian == null)
        {
            return;
        }

        // The first civilian gets a random yaw and each next one turns 30 to 44 degrees more; 4
        // civilians fan over 90 to 132 degrees, each placed 3 units out along its heading.
        int index = Random.Range(0, 360);
        GameObject obj;
        
        for (int i = 0; i < anAmount; i++)
        {
            obj = Civilians.Create(mCivilian, transform.position);
            obj.transform.rotation = Quaternion.Euler(0, index, 0);
            obj.transform.position += obj.transform.forward * 3.0f;
            index += 30 + Random.Range(0, 15);
        }
    }

    void SpawnPickUp()
    {
        // Both bounds are ints, so amount is a whole number from 0 to 9: 0 gives a coin (10%), 1
        // or 2 health (20%), 3 power (10%), and 4 to 9 nothing.
        float amount = Random.Range(0, 10);

        if (amount < 4.0f)
        {
            GameObject pickup = null;
            
            if (amount < 1.0f)
            {
                if (mPickUpCoin != null)
                {
                    pickup = Instantiate(mPickUpCoin);
                }
            }
            else if (amount < 2.5)
            {
                if(mPickUpHealth != null)
                {
                    pickup = Instantiate(mPickUpHealth);
                }
            }
            else if (amount < 4.0)
            {
                if (mPickUpPower != null)
                {
                    pickup = Instantiate(mPickUpPower);
                }
            }

            if (pickup != null)
            {
                pickup.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                // Parented to the building's parent, so the pickup is not destroyed with the
                // building.
                pickup.transform.parent = gameObject.transform.parent;
            }
        }
    }

    void SetDestruction()
    {
        destructionEmitter = Effects.Create("Effects/BuildingDestructionEmitter", gameObject.transform.position, true);
        bounds = gameObject.GetComponent<Renderer>().bounds;

        Vector3 size = bounds.size;
        // The emitter is scaled to the x/z footprint of this object's Renderer bounds.
        destructionEmitter.transform.localScale = new Vector3(size.x, 1.0f, size.z);

        minY = sourcePosition.y - bounds.size.y;

        state = States.Destruction;

        SetFall();
    }

    // shake
    void AddShake()
    {
        shakeTimer = 0.0f;
        shakeOffset = Vector3.one * 1.0f;
        shakeStart = new Vector3(Random.Range(-1000.0f, 1000.0f), 0, Random.Range(-1000.0f, 1000.0f));
        if (state != States.Destruction)
        {
            state = States.Shake;
        }
    }

    void Shake()
    {
        float offsetX;
        float offsetZ;
        Vector3 offset = Vector3.zero;

        shakeTimer += Time.deltaTime;
        // Clamped so that shakeRatio reaches exactly 1.0 and the end check below fires.
        float shakeRatio = Mathf.Min(1.0f, shakeTimer / shakeMaxTime);
        float shakeDampen = 1.0f - shakeRatio;
        // Amplitude fades as 1 − ratio while the noise sample moves speed × ratio; halfway through
        // a 0.2 s pass the shake is at half strength, sampled 15 units past shakeStart.
        float shakeAmount = speed * shakeRatio;

        float nextShakeX = shakeStart.x + shakeAmount;
        float nextShakeZ = shakeStart.z + shakeAmount;

        offsetX = Mathf.PerlinNoise(nextShakeX, 0) * 2.0f - 1.0f;
        offsetZ = Mathf.PerlinNoise(0, nextShakeZ) * 2.0f - 1.0f;

        offsetX *= shakeOffset.x * shakeDampen;
        offsetZ *= shakeOffset.z * shakeDampen;

        offset += gameObject.transform.right * offsetX;
        offset += gameObject.transform.forward * offsetZ;

        gameObject.transform.position = sourcePosition + offset;

        if (shakeRatio == 1.0f)
        {
            if (state != States.Destruction)
            {
                state = States.Idle;
            }
            else
            {
                SetFall();
            }
        }
    }

    // fall
    void SetFall()
    {
        fallTime = 0.0f;
        shakeMaxTime = 0.2f;
    }
    void Fall()
    {
        fallTime = Mathf.Min(sourceFallTime, fallTime + Time.deltaTime);
        float fallRatio = fallTime / sourceFallTime;
        // Sine easing makes the drop fast at first; ty equals fallRatio, so each drop totals one
        // unit.
        fallRatio = Mathf.Sin(fallRatio * Mathf.PI * 0.5f);

        float ty = 0;
        ty = Mathf.Lerp(ty, 1.0f, fallRatio);

        Vector3 p = sourcePosition - new Vector3(0, ty, 0);
        gameObject.transform.position = p;
        
        if (fallRatio == 1.0f)
        {
            sourcePosition.y = p.y;
            AddShake();
        }
    }

    #endregion
}
