using UnityEngine;
using UnityEngine.VFX;


public class PlayParticle : MonoBehaviour
{
    public VisualEffect particle;

    void Awake()
    {
        // Activating the effect's object here means it is active when Play is called in Start.
        particle.transform.gameObject.SetActive(true);
    }


    // Start is called before the first frame update
    void Start()
    {
        particle.Play();
    }

}
