/*
 * Placed-building state. While instancingMode is on, it tracks foreign colliders overlapping its
 * trigger and reports clipping to Construcoes. After placement it holds hp and destroys itself
 * when hits drop that to zero or below.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstrucaoInstance : MonoBehaviour
{
    public bool instancingMode = true;
    public float hp = 100;
    public List<Transform> clippingObjects;
    public bool hasCollision = true;
    public AudioClip constructionClip;

    public void CheckClipping()
    {
        if (instancingMode == true)
        {
            // Drops overlapping objects destroyed since entering, which never send an exit.
            clippingObjects.RemoveAll(item => item == null);
            if (clippingObjects.Count > 0) { Construcoes.instance.InstanceIsClipping(true); }
            else { Construcoes.instance.InstanceIsClipping(false); }
        }

    }
    void OnTriggerEnter(Collider other)
    {
        // The building's own child colliders are ignored so it never clips with itself.
        if (!other.transform.IsChildOf(this.transform))
        {
            Debug.Log("trigger enter " + other.transform.name);
            // A transform with several colliders is listed once per collider, and each exit
            // removes one entry.
            clippingObjects.Add(other.transform);
            CheckClipping();
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (!other.transform.IsChildOf(this.transform))
        {
            clippingObjects.Remove(other.transform);
            CheckClipping();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    internal void Hit(float danoAconstrucao)
    {
        hp -= danoAconstrucao;

        if (hp <= 0)
        {
            // The short delay leaves a frame for components such as BarbedWire to react to hp <= 0
            // first.
            Destroy(this.gameObject, 0.02f);
        }
    }
}
