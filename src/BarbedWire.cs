/*
 * Damages and slows whatever stands in this wire's trigger. Zombies entering get their
 * NavMeshAgent speed cut to a tenth and join zumbisNoArame. The player only sets a flag. Once
 * ConstrucaoInstance leaves instancingMode, Update hits everyone on the wire every 60/cadencia
 * seconds. Each zombie hit also wears down the wire's own hp. When that hp reaches zero, the
 * zombies still on the wire get their speed back.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarbedWire : MonoBehaviour
{
    public LayerMask zombies;
    public List<ZombieStats> zumbisNoArame;
    /// <summary>
    /// Set and cleared by the trigger callbacks using the "Player" tag, so only one player state is
    /// tracked.
    /// </summary>
    public bool playerNoArame;
    public float dano;
    public float playerDano;
    public float danoTimer;
    /// <summary>
    /// Hits per minute: the interval between damage ticks is 60/cadencia seconds, so 60 gives one
    /// tick per second and 120 gives one every half second.
    /// </summary>
    public int cadencia = 60;
    public ConstrucaoInstance construcaoInstance;
    public float danoSofridoMult = 0.3f;

    void Start()
    {
        construcaoInstance = transform.GetComponent<ConstrucaoInstance>();
    }

    // Update is called once per frame
    void Update()
    {
        // A preview still being placed does no damage.
        if (!construcaoInstance.instancingMode)
        {
            if(playerNoArame == true || zumbisNoArame.Count > 0) { danoTimer += Time.deltaTime; }
            else { danoTimer = 60f/cadencia; }
            if (danoTimer > 60f/cadencia)
            {
                // Zombies destroyed while on the wire leave null entries, which would throw on the
                // calls below.
                zumbisNoArame.RemoveAll(item => item == null);
                if (playerNoArame == true) { PlayerStatus.instance.Dano(playerDano, transform); }
                foreach (ZombieStats zumbi in zumbisNoArame)
                {
                    zumbi.Dano(dano);
                    // Each zombie's hit costs the wire its danoAconstrucao scaled by
                    // danoSofridoMult, e.g. 10 × 0.3 = 3 hp per zombie per tick.
                    construcaoInstance.Hit(zumbi.zombieAI.danoAconstrucao * danoSofridoMult);
                }
                danoTimer = 0;
            }
        }
        // Restores normal speed before ConstrucaoInstance.Hit's delayed Destroy removes the wire,
        // since OnTriggerExit would not run for these zombies then.
        if (construcaoInstance.hp <= 0)
        {
            zumbisNoArame.RemoveAll(item => item == null);
            foreach (ZombieStats zumbi in zumbisNoArame)
            {
                zumbi.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = zumbi.speed;
            }
            zumbisNoArame.Clear();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.TryGetComponent<ZombieStats>(out ZombieStats zumbi))
        {
            // Slowed relative to the current agent speed, while exit restores zumbi.speed instead
            // of multiplying back.
            zumbi.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = zumbi.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().speed / 10;
            zumbisNoArame.Add(zumbi);
        }
        if(other.transform.tag == "Player") { playerNoArame = true; }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.TryGetComponent<ZombieStats>(out ZombieStats zumbi))
        {
            zumbi.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = zumbi.speed;
            zumbisNoArame.Remove(zumbi);
        }
        if (other.transform.tag == "Player") { playerNoArame = false; }
    }
}
