/*
 * Holds UI references for one store entry: its name, image, price, button, damage and fire-rate
 * displays and description, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StoreItem : MonoBehaviour
{
    public TMP_Text nome;
    public Image imagem;
    public TMP_Text preco;
    public GameObject precoTag;
    public TMP_Text buttonText;
    public Button button;
    public Image dmg;
    public Image fireRate;
    public TMP_Text dmgText;
    public TMP_Text fireRateText;
    public TMP_Text descriptionText;
}
