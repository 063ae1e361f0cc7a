/*
 * Once the player status reports death, hands the hips hierarchy from animation to physics: its
 * rigidbodies stop being kinematic, its colliders are enabled and the animator is disabled.
 */
using UnityEngine;

public class RagdollApplier : MonoBehaviour
{
    public PlayerStatus playerstatus;
    public Animator animator;
    public Transform hipsTransform;
    Rigidbody[] rigdbodies;
    Collider[] colliders;
    bool applied = false;

    void Update()
    {
        // The applied flag limits this to the first frame after death.
        if(!playerstatus.isAlive && !applied){
            rigdbodies = hipsTransform.GetComponentsInChildren<Rigidbody>();
            colliders = hipsTransform.GetComponentsInChildren<Collider>();

            foreach (var rigdbody in rigdbodies)
            {
                rigdbody.isKinematic = false;
            }
            foreach (var collider in colliders)
            {
                collider.enabled = true;
            }

            animator.enabled = false;
            applied= true;
        }

    }

}
