/*
 * Plays footstep, swing and hit sounds and a hit particle, all through one AudioSource. Step picks
 * a random footstep clip but avoids repeating the clip already loaded; Stepv plays a step only
 * when the animator's planar velocity reaches stepTrheshold.
 */
using System.Collections.Generic;
using UnityEngine;

public class Steps : MonoBehaviour
{
    /// <summary>
    /// Script para efetuar os sons de caminhada e os sons e partículas da animação.
    /// </summary>

    public AudioSource stepsSource;
    public List<AudioClip> stepClips;
    public AudioClip swingClip;
    public AudioClip hitClip;

    public GameObject particleHit;
    public Transform particlePosition;
    public Animator anim;
    public float stepTrheshold;

    public void Step()
    {

        int rint = UnityEngine.Random.Range(0, stepClips.Count);

        // When the pick equals the loaded clip, a neighbour is used instead: with four clips and a
        // repeated pick of 3, index 2 plays; a single-clip list plays that clip again.
        if (stepClips[rint] != stepsSource.clip || stepClips.Count == 1)
        {
            stepsSource.clip = stepClips[rint];
            stepsSource.Play();
        }
        else
        {
            if (rint < stepClips.Count - 1)
            {
                rint += 1;
            }
            else
            {
                rint -= 1;
            }

            stepsSource.clip = stepClips[rint];
            stepsSource.Play();
        }
    }

    public void Stepv()
    {
        if (new Vector2(anim.GetFloat("VelocityX"), anim.GetFloat("VelocityY")).magnitude >= this.stepTrheshold)
        {
            Step();
        }
    }

    public void Swing()
    {
        if (swingClip != null)
        {
            stepsSource.clip = swingClip;
            stepsSource.Play();
        }
    }

    public void Hit()
    {
        if (hitClip != null)
        {
            // PlayOneShot leaves the source's clip unchanged, so the next Step still compares
            // against the last footstep or swing.
            stepsSource.PlayOneShot(hitClip);
        }
    }

    public void ParticleHit()
    {
        if (particleHit != null)
        {

            GameObject particle = Instantiate(particleHit);
            particle.transform.position = particlePosition.position;
            Destroy(particle, 5);
        }
    }
}
