/*
 * Marks an object as an inventory item with a price and a preview texture; a collectable one spins
 * in the world and, when the player touches it, hands its prefab to the inventory.
 */
using UnityEngine;
using UnityEngine.UI;
public class Item : MonoBehaviour {
    public int preco = 100;
    public Texture preview;
    public int index;
    public bool colectable;
    public GameObject prefab;
    public Inventario inventario;
    void Start() {
    }

    void Update() {
        if (colectable) {
            transform.Rotate(new Vector3(0, 0, 1), Time.deltaTime * 5);

        }
    }

    public Texture getPreview(){
        return preview;
    }

    void OnTriggerEnter(Collider other)
    {
        // Only the player picks it up, once: the collectable goes with it.
        if (colectable && other.tag == "Player")
        {
            inventario.AddItem(prefab);
            Destroy(gameObject);
        }
    }
}
