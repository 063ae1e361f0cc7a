/*
 * Data asset describing one buildable: the prefab to place, its material cost, UI and store
 * sprites, placement sound and localized name and description. ClipCollection wraps a clip list so
 * it can be serialized.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ClipCollection
{
    public List<AudioClip> clips;
}
[CreateAssetMenu(fileName = "Nova Construcao", menuName = "Player/Construcao")]
public class Construcao : ScriptableObject
{
    public GameObject prefab;
    public int index;
    public Sprite uiImage;
    public Sprite storeImage;
    public int custo = 100;
    public AudioClip construcaoClip;
    [SerializeField]
    public MultiLangText nome;
    public MultiLangText descricao;

}
