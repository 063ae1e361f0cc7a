/*
 * Serializable settings for one spawnable prefab: a chance window whose bounds the inspector
 * limits to 0 through 1, and a quantity, each exposed through a plain get and set property with no
 * checks.
 */
using UnityEngine;

[System.Serializable]
public class SpawnItem
{
    [SerializeField] private GameObject prefab;
    [SerializeField] [Range(0.00f, 1f)] private float chanceMin;
    [SerializeField] [Range(0.00f, 1f)] private float chanceMax;
    [SerializeField] private int quantidade;

    public GameObject Prefab
    {
        get { return prefab; }
        set { prefab = value; }
    }

    public float ChanceMin
    {
        get { return chanceMin; }
        set { chanceMin = value; }
    }

    public float ChanceMax
    {
        get { return chanceMax; }
        set { chanceMax = value; }
    }

    public int Quantidade
    {
        get { return quantidade; }
        set { quantidade = value; }
    }
}
