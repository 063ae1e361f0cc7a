using UnityEngine;
using UnityEngine.VFX;

/// <summary>
/// A mine arms on the first zombie or player that enters its trigger, then deals damage to
/// everything touching the explosion trigger for a few frames before the trigger is switched off.
/// </summary>
public class Mina : MonoBehaviour {
    public float dano;
    public float danoPlayer;
    public Collider explosiontrigger;
    public AudioSource explosionSource;
    public MeshRenderer explosionMesh;
    public VisualEffect particle;
    public ConstrucaoInstance instance;
    public bool detonated;
    public int frameCounter;

    void OnCollisionEnter(Collision other) {
        
    }

    void OnTriggerEnter(Collider other) {
        if (!detonated) {
            // Mines still being placed never detonate.
            if (!instance.instancingMode) {
                if (other.transform.tag == "Zombie") {
                    if (other.transform.TryGetComponent(out ZombieStats zS)) {
                        explosiontrigger.isTrigger = true;
                        explosiontrigger.enabled = true;
                        explosionMesh.enabled = false;
                        particle.gameObject.SetActive(true);
                        explosionSource.Play();
                        detonated = true;
                        // The object lingers long enough for the particle effect and sound to
                        // finish.
                        Destroy(gameObject, 15f);
                    }
                }
                else if (other.transform.tag == "Player") {
                    if (other.transform.TryGetComponent(out Player p)) {
                        explosiontrigger.isTrigger = true;
                        explosiontrigger.enabled = true;
                        explosionMesh.enabled = false;
                        particle.gameObject.SetActive(true);
                        explosionSource.Play();
                        detonated = true;
                        Destroy(gameObject, 15f);
                    }
                }
            }
        }

        // Damage is applied only while the counter is below five, so each target entering the
        // blast is hit at most once, during the first physics steps after detonation.
        if (frameCounter < 5 && detonated) {
            if (other.transform.tag == "Zombie") {
                if (other.transform.TryGetComponent(out ZombieStats zS)) {
                    zS.Dano(dano);
                }
            }

            if (other.transform.tag == "Player") {
                if (other.transform.TryGetComponent(out Player p)) {
                    PlayerStatus.instance.Dano(danoPlayer, transform);
                }
            }
        }
    }

    void Start() {
    }

    // Counted in physics steps, which raise the trigger messages, so a high frame rate cannot end
    // the window before a step has run.
    void FixedUpdate() {
        if (detonated) {
            frameCounter++;
        }

        // The trigger stays enabled one or two steps past the damage window and is then switched
        // off for good.
        if (frameCounter > 6) {
            explosiontrigger.enabled = false;
        }
    }
}
