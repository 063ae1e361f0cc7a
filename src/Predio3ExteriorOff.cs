/*
 * Hides the exterior when a Player-tagged collider enters; nothing here shows it again.
 */
using UnityEngine;

public class Predio3ExteriorOff : MonoBehaviour
{
    public Transform exterior;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            exterior.gameObject.SetActive(false);
        }
    }
}
