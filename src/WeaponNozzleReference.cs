using UnityEngine;

public class WeaponNozzleReference : MonoBehaviour
{

    public Transform nozzle;
    public Transform trigger;
    public Transform ammo;

    // Update is called once per frame
    void Update()
    {
        // Points the nozzle along the player's forward direction, 1000 units ahead.
        nozzle.LookAt(nozzle.position + Player.instance.transform.forward*1000);
    }


}
