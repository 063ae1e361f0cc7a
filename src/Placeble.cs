/*
 * Lets a world object react to an interaction with the held item index. Kinds 0 to 2 are removed
 * only by the matching item, kind 4 is a plant harvested into a carrot once grown, and kind 5
 * opens the shop.
 */
using UnityEngine;

public class Placeble : MonoBehaviour
{
    public int index;
    public Inventario inventario;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (inventario == null)
        {
            // Looked up each frame until found, so a kind-4 harvest relies on at least one Update
            // having run.
            inventario = FindObjectOfType<Inventario>();
        }
    }

    public void Interagir(int itemIndex)
    {

        Debug.Log("interagir");
        if (index == 1)
        {
            if(itemIndex == 1)
            {
                Destroy(this.gameObject);
            }
        }
        else if (index == 0)
        {
            if (itemIndex == 0)
            {
                Debug.Log("Grama");
                Destroy(this.gameObject);
            }
        }
        else if (index == 2)
        {
            if (itemIndex == 2)
            {
                Destroy(this.gameObject);
            }
        }
        else if(index == 4)
        {
            if(transform.GetComponent<Planta>().crescida == true)
            {
                inventario.AddItem(inventario.cenoura);
                Destroy(this.gameObject);
            }
        }
        else if (index == 5)
        {
            FindObjectOfType<Loja>().AbrirLoja();
        }
    }
}
