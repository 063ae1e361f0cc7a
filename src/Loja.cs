/*
 * Shows a shop panel with two rows of slots: the sell row mirrors the inventory's own list, and
 * the buy row lists the shop's stock. Selling moves an item into the shop's stock and credits its
 * price. Buying checks the balance, debits it and adds the item to the inventory, and both rows
 * are then redrawn. AbrirLoja must run first, since it binds itensVenda to the inventory list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loja : MonoBehaviour
{
    public Inventario inventario;
    public List<GameObject> itensVenda;

    public List<RawImage> itensUIVenda;
    public List<GameObject> itensCompra;
    public List<RawImage> itensUICompra;
    public GameObject lojaPanel;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void AbrirLoja()
    {
        lojaPanel.SetActive(true);
        // This shares the list rather than copying it, so inventory changes show up here directly.
        itensVenda = inventario.itens;
        int i = 0;
        foreach (GameObject item in itensVenda)
        {
            itensUIVenda[i].texture = item.GetComponent<Item>().getPreview();
            i++;
        }
        i = 0;
        foreach (GameObject item in itensCompra)
        {
            itensUICompra[i].texture = item.GetComponent<Item>().getPreview();
            i++;
        }
    }
    public void FecharLoja()
    {
        lojaPanel.SetActive(false);
    }
    public void VenderItem(int index)
    {
        // The sold entry is read three times before RemoveItem takes it out, so these steps must
        // stay in this order.
        itensCompra.Add(itensVenda[index]);
        inventario.adicionarDinheiro(itensVenda[index].GetComponent<Item>().preco);
        inventario.RemoveItem(itensVenda[index]);
        // The shared list has shifted down over the sold item: its last slot empties and the rest are redrawn.
        itensUIVenda[itensVenda.Count].texture = null;
        int i = 0;
        foreach (GameObject item in itensCompra)
        {
            itensUICompra[i].texture = item.GetComponent<Item>().getPreview();
            i++;
        }
        i = 0;
        foreach (GameObject item in itensVenda)
        {
            itensUIVenda[i].texture = item.GetComponent<Item>().getPreview();
            i++;
        }
    }
    public void ComprarItem(int index)
    {
        // Buying is allowed when it leaves the balance at exactly zero: with 100 money and a price
        // of 100, 100 - 100 = 0 passes.
        if (inventario.dinheiro - itensCompra[index].GetComponent<Item>().preco >= 0)
        {
            inventario.removerDinheiro(itensCompra[index].GetComponent<Item>().preco);
            inventario.AddItem(itensCompra[index]);
            // The list shifts down over the bought item: its last slot empties and the rest are redrawn.
            itensUICompra[itensCompra.Count - 1].texture = null;
            itensCompra.Remove(itensCompra[index]);
            itensVenda = inventario.itens;
            int i = 0;
            foreach (GameObject item in itensVenda)
            {
                itensUIVenda[i].texture = item.GetComponent<Item>().getPreview();
                i++;
            }
            i = 0;
            foreach (GameObject item in itensCompra)
            {
                itensUICompra[i].texture = item.GetComponent<Item>().getPreview();
                i++;
            }
        }
    }
}
