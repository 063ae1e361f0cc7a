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
        if (colectable)
        {
            // Every trigger entry adds the item again, so repeated contact adds duplicates.
            inventario.AddItem(prefab);
        }
    }
}
