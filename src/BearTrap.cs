/*
 * Bear trap that snaps shut on the first zombie or player to enter while open. It deals damage,
 * counts a use and closes through the animator "Open" bool. Update reopens it after timeToClose
 * seconds. After duration uses it is destroyed once source's clip length has passed.
 */
using UnityEngine;

public class BearTrap : MonoBehaviour
{
    public bool open;
    public Animator animator;
    public float dano;
    public float danoPlayer;
    public float timeToClose;
    public float timer;
    public AudioSource source;
    public int uses;
    public int duration = 5;

    void OnTriggerEnter(Collider other)
    {
        if (open)
        {
            if (other.transform.tag == "Zombie" && other.transform.TryGetComponent<ZombieStats>(out ZombieStats zumbizera))
            {
                zumbizera.Dano(dano);
                open = false;
                uses++;
            }
            if (other.transform.tag == "Player" && other.transform.TryGetComponent<Player>(out Player player))
            {
                PlayerStatus.instance.Dano(danoPlayer, transform);
                open = false;
                uses++;
            }
            // Runs on any trigger entry while open, so a non-matching collider just re-sends true.
            animator.SetBool("Open", open);
            if(uses >= duration)
            {
                Destroy(this.gameObject, source.clip.length);
            }
        }
    }
    public void PlaySound()
    {
        source.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (open == false)
        {
            timer += Time.deltaTime;
            // Example: timeToClose 3 reopens the trap about three seconds after it snapped; timer
            // is reset for the next closing.
            if (timer > timeToClose)
            {
                open = true;
                animator.SetBool("Open", open);
                timer = 0;
            }
        }
    }
}
