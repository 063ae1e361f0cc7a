/*
 * Moves-and-checks a projectile by casting from its previous position to its current one each
 * frame, so fast bullets cannot pass through thin targets. The object destroyed is
 * transform.parent, which this script treats as the bullet's root. A hit spawns effects, damages a
 * zombie from arma or, failing that, turret, and optionally explodes with area damage. The parent
 * is then destroyed one frame later.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float lifetime = 5;
    private float lifeTimer;
    public Arma arma;
    public Turret turret;
    public float precision = .2f;
    public LayerMask hitOnlyThis;
    public LayerMask hitTargets;
    public float spawnRayOffset;
    public GameObject particleSmoke;
    public GameObject particleBlood;
    public GameObject particleExplosion;
    public bool dispersada;
    /// <summary>
    /// Two-stage destroy flag: CheckHit sets [0], the same Update promotes it to [1], and the next
    /// Update destroys the parent.
    /// </summary>
    private bool[] toDestroy = new bool[2];
    public GameObject empty;
    public bool breake = true;
    public bool explosive;
    public float explosionDamage;
    public Collider explosionCollider;
    public float explosionReach;
    public AudioSource explosionSource;
    public List<AudioClip> explosionClips;
    public GameObject audioSourcePrefabe;
    public Vector3 lastBulletPosition;

    void Start()
    {
        toDestroy[0] = false;
        toDestroy[1] = false;
        // The first sweep starts spawnRayOffset behind the parent along this object's backward
        // axis, so targets right at the muzzle are still caught.
        lastBulletPosition = transform.parent.position + transform.TransformDirection(new Vector3(0f, 0f, (-spawnRayOffset)));
    }

    void Update()
    {
        lifeTimer += Time.deltaTime;
        if (lifeTimer > lifetime)
        {
            Destroy(transform.parent.gameObject);
        }
        if (!dispersada)
        {
            // Segment covered since the last frame; its length limits every cast below.
            Vector3 dir = transform.position - lastBulletPosition;
            Debug.DrawRay(lastBulletPosition, dir, Color.blue);
            if (breake)
            {
                // Tries a precise ray against hitTargets first, then a sphere of radius precision
                // for near misses, then a ray against hitOnlyThis; only the first hit found is
                // handled.
                if (Physics.Raycast(lastBulletPosition, dir.normalized, out RaycastHit hit, dir.magnitude, hitTargets)) { CheckHit(hit); }
                else if (Physics.SphereCast(lastBulletPosition, precision, dir.normalized, out RaycastHit hit2, dir.magnitude, hitTargets)) { CheckHit(hit2); }
                else if (Physics.Raycast(lastBulletPosition, dir.normalized, out RaycastHit hit3, dir.magnitude, hitOnlyThis)) { CheckHit(hit3); }
            }
        }
        if (toDestroy[1] == true) { Destroy(transform.parent.gameObject); }
        if (toDestroy[0] == true) { toDestroy[1] = true; }
        // Updated even after a hit, ready for the next frame's segment.
        lastBulletPosition = transform.position;
    }
    void OnTriggerEnter(Collider other)
    {
    }
    void CheckHit(RaycastHit hit)
    {
        if (hit.transform.tag == "Zombie" && hit.transform.TryGetComponent<ZombieStats>(out ZombieStats zumbizera))
        {
            if (GetComponent<Rigidbody>().velocity.magnitude > 0f)
            {
                if (arma != null)
                {
                    // Speed at which the bullet does full damage. Example: bulletVelocity 100 and
                    // mass 2 give 50, so a bullet moving at 25 does half of Damage.
                    float fullDamageSpeed = (arma.bulletVelocity / GetComponent<Rigidbody>().mass);
                    zumbizera.Dano(arma.Damage * GetComponent<Rigidbody>().velocity.magnitude / fullDamageSpeed);
                }
                else
                {
                    float fullDamageSpeed = (turret.bulletVelocity / GetComponent<Rigidbody>().mass);
                    zumbizera.Dano(turret.Damage * GetComponent<Rigidbody>().velocity.magnitude / fullDamageSpeed);
                }
            }
            else
            {
                // A bullet with no velocity does the weapon's full Damage unscaled.
                if (arma != null)
                {
                    zumbizera.Dano(arma.Damage);
                }
                else
                {
                    zumbizera.Dano(turret.Damage);
                }
            }
            GameObject blood = Instantiate(particleBlood);
            blood.transform.position = hit.point;
            // Effects face back along the bullet's heading, toward the shooter.
            blood.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z);
            Destroy(blood, 3);
        }

        if (explosive)
        {
            explosionCollider.enabled = true;
            GameObject explosion = Instantiate(particleExplosion);
            explosion.transform.position = hit.point;
            Destroy(explosion, 2f);

            // The sound gets its own object, parented under the bullet's grandparent, so it keeps
            // playing after the bullet root is destroyed.
            GameObject audioObject = Instantiate(empty, transform.parent.parent);
            audioObject.AddComponent<AudioSource>();
            audioObject.transform.position = transform.position;
            explosionSource = audioObject.GetComponent<AudioSource>();
            explosionSource.clip = explosionClips[Random.Range(0, explosionClips.Count)];
            explosionSource.loop = false;
            explosionSource.Play();
            Destroy(audioObject, explosionSource.clip.length);

            Collider[] colliders = Physics.OverlapSphere(transform.position, explosionReach, 1 << LayerMask.NameToLayer("Enemy"));
            foreach (Collider item in colliders)
            {
                try
                {
                    // Damage grows as distance shrinks: a zombie at the edge of explosionReach
                    // gets explosionDamage, one at half the reach twice that; colliders without
                    // ZombieStats throw and are skipped by the empty catch.
                    item.GetComponentInChildren<ZombieStats>().Dano(explosionDamage * (explosionReach / Vector3.Distance(item.transform.position, transform.position)));
                }
                catch { }
            }
            Collider[] overlapPlayer = Physics.OverlapSphere(transform.position, explosionReach * 0.32f, 1 << LayerMask.NameToLayer("Player"));
            foreach (Collider item in overlapPlayer)
            {
                try
                {
                    // The player is affected only within 32% of the reach and takes a small
                    // fraction: with reach 10 at distance 2, 0.002 × damage × (2 / 2) = 0.002 ×
                    // damage.
                    item.transform.parent.GetComponentInChildren<PlayerStatus>().Dano(0.002f * explosionDamage * (explosionReach * 0.2f / Vector3.Distance(item.transform.position, transform.position)), transform);
                }
                catch { }
            }
        }

        GameObject smoke = Instantiate(particleSmoke);
        smoke.transform.position = hit.point;
        smoke.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z);
        Destroy(smoke, 3);
        toDestroy[0] = true;
        // Stops further sweeps so one bullet resolves only one hit.
        dispersada = true;
    }
}
