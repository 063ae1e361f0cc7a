/*
 * Cancels the construction in progress as soon as the pointer enters this UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CancelarConstrucao : MonoBehaviour, IPointerEnterHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        Construcoes.instance.CancelarConstrucao();
    }
}
