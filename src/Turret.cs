/*
 * Fires bullets at zombies counted inside a trigger, in timed bursts, and destroys its
 * construction after a set number of shots. Trigger callbacks count targets and keep the first one
 * seen as aimTarget. Update advances both timers, turns the gimbal's yaw toward that target on
 * smart turrets, and fires while targets are counted and the construction is not in instancing
 * mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class Turret : MonoBehaviour
{
    public bool smart;

    public GameObject bulletPrefab;
    public float fireRate;

    public float Damage;
    public float bulletVelocity;
    public List<AudioClip> shootSounds;
    public GameObject muzzleFlash;
    private int burstCounter = 0;
    public int burstCount = 5;
    public float burstRate;

    public int targetsOnSight;

    public float timer;
    public float burstTimer;

    public Transform nozzle;
    public Transform bulletParent;

    public AudioSource gunSource;

    public ConstrucaoInstance instance;

    public Collider colliderT;

    public int tirosDisponiveis = 10;
    public int tiros;

    public Transform aimTarget;
    public Transform bussola;
    public Transform gimbal;

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Zombie" && other.transform.TryGetComponent(out ZombieStats _))
        {

            if(aimTarget == null)
            {
                aimTarget = other.transform;

            }
            targetsOnSight += 1;
            
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Zombie" && other.transform.TryGetComponent(out ZombieStats _))
        {
            targetsOnSight -= 1;
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        timer += Time.deltaTime;
        burstTimer += Time.deltaTime;

        if (smart)
        {
            
            if(aimTarget != null)
            {
                bussola.LookAt(aimTarget);
            }
            gimbal.eulerAngles = new Vector3(gimbal.transform.eulerAngles.x, bussola.eulerAngles.y, gimbal.transform.eulerAngles.z);
        }

        if (targetsOnSight > 0 && !instance.instancingMode)
        {
            Shoot();
        }

        // The collider is switched off and on in alternate frames; targetsOnSight is zeroed just
        // before it is re-enabled, so the enter events that arrive again rebuild the count from
        // the zombies still inside.
        if (colliderT.enabled)
        {
            colliderT.enabled = false;

        }
        else
        {
            targetsOnSight = 0;

            colliderT.enabled = true;
        }


        if(tiros > tirosDisponiveis)
        {
            // Exceeding tirosDisponiveis destroys the whole construction: with 10 available, the
            // eleventh shot does it.
            Destroy(instance.gameObject);
        }
    }

    public float Shoot()
    {
        

        // fireRate and burstRate act as shots per minute: a fireRate of 120 allows a shot once
        // timer passes 0.5 seconds.
        if (timer > 60 / fireRate)
        {
            // Between bursts the turret waits until burstTimer passes 60 / burstRate; burstCounter
            // counts shots within a burst and its last shot resets burstTimer, so burstCount 5
            // fires five shots before the pause.
            if(burstTimer < 60 / burstRate)
            {
                // The return is 0 after a shot and the current timer when none was fired.
                return timer;
            }
            else 
            {
                if(burstCounter >= burstCount - 1)
                {
                    burstTimer = 0f;
                    burstCounter = 0;
                }
                else
                {
                    burstCounter += 1;
                }
                
            }

            //Fazer o instancing
            GameObject flashInstance = Instantiate(muzzleFlash);
            flashInstance.transform.position = nozzle.position;
            flashInstance.transform.rotation = nozzle.rotation;
            Destroy(flashInstance, 2f);
            ShootSound();
            GameObject bulletInstance = Instantiate(bulletPrefab, bulletParent);
            bulletInstance.transform.position = nozzle.position;
            bulletInstance.transform.rotation = nozzle.rotation;
            bulletInstance.GetComponentInChildren<Rigidbody>().AddForce(bulletInstance.transform.forward * bulletVelocity, ForceMode.Impulse);
            bulletInstance.GetComponentInChildren<Bullet>().turret = this;
            tiros += 1;
            timer = 0;
            return 0;
        }
        else
        {
            return timer;
        }
    }

    private void ShootSound()
    {
        int rint = UnityEngine.Random.Range(0, shootSounds.Count);

        // Like Steps.Step this avoids replaying the loaded clip, but the neighbour is played with
        // PlayOneShot, so gunSource.clip keeps the repeated clip.
        if (shootSounds[rint] != gunSource.clip || shootSounds.Count == 1)
        {
            gunSource.clip = shootSounds[rint];
            gunSource.Play();
        }
        else
        {
            if (rint < shootSounds.Count - 1)
            {
                rint += 1;
            }
            else
            {
                rint -= 1;
            }

            gunSource.PlayOneShot(shootSounds[rint]);
        }
    }
}
