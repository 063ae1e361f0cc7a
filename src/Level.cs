/*
 * Marks a level area. When the player enters its trigger, it raises the static EnterLevelZone
 * event with level and activates blockBehind. It also keeps the instance IDs of zombies inside, so
 * ImInsideYou can report whether a given zombie is in the area.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : MonoBehaviour
{
    public int level;
    public int startWave;
    public float retreatTime;
    public Transform playerSpawn;
    public List<Transform> zombieSpawnZones;
    public List<BarricadaDeFase> barricadas;
    public Transform blockBehind;

    public List<int> zombiesIds;

    public delegate void ZoneEnter(int level);
    public static event ZoneEnter EnterLevelZone;

    void OnTriggerEnter(Collider other){
        if(other.tag == "Player")
        {
            if(EnterLevelZone!=null)
            EnterLevelZone(level);
            blockBehind.gameObject.SetActive(true);
        }
        if(other.tag == "Zombie")
        {
            // The list keeps duplicates: a zombie that enters twice is added twice, and each exit
            // removes only one entry.
            zombiesIds.Add(other.gameObject.GetInstanceID());
        }
    }
    void OnTriggerExit(Collider other){
        if(other.tag == "Zombie")
        {
            zombiesIds.Remove(other.gameObject.GetInstanceID());
        }
    }
    public bool ImInsideYou(int instancingID)
    {
        return zombiesIds.Contains(instancingID);
    }

    
}
