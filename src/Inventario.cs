using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventario : MonoBehaviour {
    
    public List<GameObject> itens;
    public List<RawImage> itensUI;
    public GameObject handEmpty;
    public GameObject selectectItem;
    public GameObject cenoura;
    public int dinheiro = 100;
    public Text dinheiroUI;
    public GameObject ItemToadd;

    void Start() {
        AddItem(ItemToadd);
    }

    void Update() {
       dinheiroUI.text = dinheiro.ToString();
       if (Input.GetKeyDown(KeyCode.Alpha1)) {
            selecionarItem(0);
            Debug.Log("um");
        }
       else if (Input.GetKeyDown(KeyCode.Alpha2)) {
            selecionarItem(1);
        }
       else if (Input.GetKeyDown(KeyCode.Alpha3)) {
            selecionarItem(2);
        }
       else if (Input.GetKeyDown(KeyCode.Alpha4)) {
            selecionarItem(3);
        }
       else if (Input.GetKeyDown(KeyCode.Alpha5)) {
            selecionarItem(4);
        }
       else if (Input.GetKeyDown(KeyCode.Alpha6)) {
            selecionarItem(5);
        }
       else if (Input.GetKeyDown(KeyCode.Alpha7)) {
            selecionarItem(6);
        }
       else if (Input.GetKeyDown(KeyCode.Alpha8)) {
            selecionarItem(7);
        }
       else if (Input.GetKeyDown(KeyCode.Alpha9)) {
            selecionarItem(8);
        }
       else if (Input.GetKeyDown(KeyCode.Alpha0)) {
            selecionarItem(9);
        }
    }

    /// <summary>
    /// An index beyond the held items falls into the outer catch and leaves the hand empty; the old
    /// hand object is always destroyed first.
    /// </summary>
    public void selecionarItem(int i) {
        try {
            try {
                // The inner try makes an empty hand harmless.
                Destroy(handEmpty.transform.GetChild(0).gameObject);

            } catch {}
            selectectItem = itens[i];
            Instantiate(selectectItem, handEmpty.transform.position, handEmpty.transform.rotation, handEmpty.transform);

        } catch {
            try {
                Destroy(handEmpty.transform.GetChild(0).gameObject);

            } catch {}
            selectectItem = null;
        }
    }
    /// <summary>
    /// A prefab without an Item is logged and not added; one with no UI slot left is added, logged
    /// and not shown.
    /// </summary>
    public void AddItem(GameObject item) {
        try
        {   
            Item _item = item.GetComponent<Item>();
            // The Item's gameObject is the prefab itself; a prefab without an Item throws here, before the add.
            itens.Add(_item.gameObject);
            // The UI slot follows the list index, so slot i always shows item i.
            itensUI[itens.Count - 1].texture = _item.getPreview();
        }
        catch
        {
            Debug.Log("Não é um item"); 
        }
    }
    /// <summary>
    /// Only the first matching entry is removed; the list shifts down, so every slot is redrawn and
    /// those past its end are emptied.
    /// </summary>
    public void RemoveItem(GameObject item){
        foreach (GameObject i in itens){
            if(i == item){
                 itens.Remove(i);
                 break;
            }
        }
        for (int j = 0; j < itensUI.Count; j++) {
            itensUI[j].texture = j < itens.Count ? itens[j].GetComponent<Item>().getPreview() : null;
        }
    }
    public void adicionarDinheiro(int valor){
        dinheiro += valor;
    }
    public void removerDinheiro(int valor){
        dinheiro -= valor;
    }
}
