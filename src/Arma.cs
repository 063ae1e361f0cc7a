/*
 * Weapon definition asset holding visuals, sounds and ballistics, plus the firing logic its holder
 * calls each frame. The holder keeps a cooldown timer and a burst timer, passes both into Shoot
 * and stores what comes back: Shoot returns zero after firing so the cooldown restarts, or returns
 * the timer unchanged when it declines. IsLoaded uses the same cooldown test, so the visible ammo
 * matches when Shoot would fire.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Weapon" , menuName = "Player/Weapon")]
public class Arma : ScriptableObject
{
    public Sprite uiImage;
    public Sprite storeImage;

    [SerializeField] public MultiLangText nome;
    public GameObject meshPrefab;
    public GameObject bulletPrefab;
    public float fireRate;
    public float Damage;
    public float bulletVelocity;
    public List<AudioClip> shootSounds;
    public AudioClip cockSound;
    public GameObject trdView;
    public MultiLangText descricao;
    public bool handgun;
    public GameObject muzzleFlash;
    public float pelletsCone;
    public bool visibleAmmo;
    //shotgun
    public bool burstFire;
    public int pellets = 1;
    /// <summary>
    /// Counts shots since the last burst pause; it lives on the asset, so every holder of this
    /// asset shares it.
    /// </summary>
    int burstCounter; //private
    public int burstCount = 3;
    public float burstRate;

    public int index; //quando adiciona na store, adiciona esse índice pra ciração

    public float Shoot(Transform nozzle, float timer, Transform bulletParent, AudioSource gunSource,out float burstTimer, float burstTimerin)
    {
        burstTimer = burstTimerin;
        // fireRate is in shots per minute: at 600 the interval is 60 / 600 = 0.1 seconds.
        if (timer > 60f / fireRate)
        {
            if(burstTimer< 60f/ burstRate && burstFire) 
            {
                return timer;
            }

            // With burstCount 3 the counter goes 0 to 1, then 1 to 2, and at 2 it resets and
            // zeroes burstTimer, so the third shot starts a pause of 60 / burstRate seconds.
            if(burstCounter >= burstCount-1) 
            {
                burstTimer= 0;
                burstCounter = 0;
            }
            else{
                burstCounter ++;
            }

            //particles and sound
            GameObject muzzle= Instantiate(muzzleFlash);
            muzzle.transform.position = nozzle.position;
            muzzle.transform.rotation = nozzle.rotation;
            Destroy(muzzle, 2);

            ShootSound(gunSource);

            for (int i = 0; i < pellets; i++)
            {
                GameObject bullet = Instantiate(bulletPrefab, bulletParent);
                bullet.transform.position = nozzle.position;
                if (pellets > 1)
                {
                    // Aims each pellet at a random point one unit ahead in nozzle space, offset by
                    // up to pelletsCone on both axes; a cone of 0.1 spreads at most about 5.7
                    // degrees per axis.
                    Vector3 posInCone = nozzle.position + nozzle.TransformDirection(new Vector3(Random.Range(-pelletsCone, pelletsCone), Random.Range(-pelletsCone, pelletsCone), 1));
                    bullet.transform.LookAt(posInCone);
                }
                else
                {
                    bullet.transform.rotation = nozzle.rotation;
                }

                bullet.GetComponentInChildren<Rigidbody>().AddForce(bullet.transform.forward * bulletVelocity, ForceMode.Impulse);
                bullet.GetComponentInChildren<Bullet>().arma = this;
            }
            return 0;
        }

        return timer;
    }

    public bool IsLoaded(float timer)
    {
        if (timer > 60f / fireRate)
        {
            return true;
        }
        return false;
    }

    void ShootSound(AudioSource gunSource)
    {
        int i = Random.Range(0, shootSounds.Count);
        // Avoids repeating the clip currently set on the source by stepping to a neighbour: with
        // three sounds, a match at index 2 steps down to 1, and any other match steps up.
        if(shootSounds[i] != gunSource.clip || shootSounds.Count == 1)
        {
            gunSource.PlayOneShot(shootSounds[i]);
        }
        else
        {
            if(i < shootSounds.Count -1 )
            {
                i++;
            }
            else{
                i--;
            }
            gunSource.PlayOneShot(shootSounds[i]);
        }
       
    }

}
