/*
 * Holds the player's two weapon assets and drives firing each frame. Start loads equipped weapons
 * from the inventory and spawns the selected model. Update advances the cooldown and burst clocks,
 * keeps the hand IK target on the model's trigger, toggles the visible ammo, and fires while Fire1
 * is held. Shoot forwards both clocks to the selected Arma and takes back the new cooldown.
 */
using Inv;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityStandardAssets.CrossPlatformInput;

public class Armas : MonoBehaviour
{
    public static Armas instance; 
    public int selection = 1;
    public Transform bulletParent;
    public AudioSource gunSoundsSource;
    public Arma primaria;
    public Arma secundaria;

    public Transform mao;
    public Transform playerCharacter;
    public TwoBoneIKConstraint handBoneIK;
    public Transform iKTransform;
    public Transform weaponTrigger;
    public GameObject weapon;
    public float timer;
    public Animator animator;

    public float burstTimer;

    public bool loaded;
    public static Armas GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        // Each Awake overwrites the static reference, so the latest instance wins.
        instance = this;
    }

    void Start()
    {
        // Without an inventory, or with an empty slot, the inspector-assigned weapon stays.
        if (Inventory.instance != null) 
        {
            if (Inventory.instance.GetEquipedWeapon(1, out ArmasItem primariain)) 
            {
                primaria = primariain.arma;
            }
            if (Inventory.instance.GetEquipedWeapon(2, out ArmasItem secundariain)) 
            {
                secundaria = secundariain.arma;
            }
        }
        SelectWeapon(selection);
        loaded = true;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        burstTimer += Time.deltaTime;

        // Copied every frame so the IK target follows whichever model SelectWeapon last spawned.
        iKTransform.position = weaponTrigger.position;
        iKTransform.rotation = weaponTrigger.rotation;

        if (selection == 1)
        {
            if (primaria.visibleAmmo)
            {
                weapon.GetComponent<WeaponNozzleReference>().ammo.gameObject.SetActive(primaria.IsLoaded(timer));
            }
        }
        else
        {
            if (secundaria.visibleAmmo)
            {
                weapon.GetComponent<WeaponNozzleReference>().ammo.gameObject.SetActive(secundaria.IsLoaded(timer));
            }
        }

        if (CrossPlatformInputManager.GetButton("Fire1") && PlayerStatus.instance.isAlive)
        {
            // Holding Fire1 with the left mouse over a UI element fires nothing.
            if (Input.GetMouseButton(0) && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
              // Clicking over UI, don't shoot
            }
            else
            {
                // Firing is also blocked while building mode or its confirmation step is active.
                if (!Construcoes.instance.modoConstrucao && !Construcoes.instance.modoConfirmar)
                {
                    timer = Shoot();
                }
            }
  
        }
    }

    public float Shoot()
    {
        if (selection == 2)
        {
            // burstTimer goes in as the input and comes back through out; Arma copies the input
            // first, so one field serves both.
            return secundaria.Shoot(weapon.GetComponent<WeaponNozzleReference>().nozzle, timer, bulletParent, gunSoundsSource, out burstTimer, burstTimer);
        }
        else
        {
            return primaria.Shoot(weapon.GetComponent<WeaponNozzleReference>().nozzle, timer, bulletParent, gunSoundsSource, out burstTimer, burstTimer);
        }
    }

    /// <summary>
    /// Any slot other than 2 selects the primary. The old model is destroyed before the new one is
    /// made under the hand, and the cock sound set as the source's clip is also the clip ShootSound
    /// avoids repeating.
    /// </summary>
    public void SelectWeapon(int slot)
    {
        selection = slot;
        if (selection == 2)
        {
            Destroy(weapon);
            weapon = Instantiate(secundaria.meshPrefab, mao);
            weaponTrigger = weapon.GetComponent<WeaponNozzleReference>().trigger;
            gunSoundsSource.clip = secundaria.cockSound;
            gunSoundsSource.Play();
            animator.SetBool("Handgun", secundaria.handgun);

        }
        else
        {

            Destroy(weapon);
            weapon = Instantiate(primaria.meshPrefab, mao);
            weaponTrigger = weapon.GetComponent<WeaponNozzleReference>().trigger;
            gunSoundsSource.clip = primaria.cockSound;
            gunSoundsSource.Play();
            animator.SetBool("Handgun", primaria.handgun);
        }

    }


}
