using UnityEngine;

//Will destroy the object it is applied to by traversing the objects children to check if any child is "alive"
//If no children are alive is will destroy the object. The method will also check the particleCount, so editor
//previews of a particle system will not stop object from being destroyed, and particles built with the Shuriken
//particle system that have a loop duration set to 0 will be evaluated correctly.
public class DestroyOnParticlesDone : MonoBehaviour
{
	private ParticleSystem[] systems;
    private RandomAudioClip[] randomAudioClips;

    public void Awake()
    {
        systems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem system in systems)
        {
            // Non-looping so every system finishes and the object can be removed.
            system.loop = false;
        }

        randomAudioClips = gameObject.GetComponentsInChildren<RandomAudioClip>();
    }
	
    void Update()
    {
        foreach (ParticleSystem system in systems)
        {
            // A particle count check also catches systems that report not alive while particles
            // remain.
            if (system.IsAlive() || system.particleCount > 0)
            {
                return;
            }
        }

        // Any RandomAudioClip still present blocks removal, so one that never destroys itself
        // keeps this alive.
        foreach (RandomAudioClip clip in randomAudioClips)
        {
            if (clip != null)
            {
                return;
            }
        }

        Destroy(gameObject);
    }
}
