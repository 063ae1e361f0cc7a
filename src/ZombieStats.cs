using System.Collections.Generic;
using UnityEngine;

public class ZombieStats : MonoBehaviour
{
    public float hp;
    public float speed;
    public ZombieAI zombieAI;
    public List<SpawnItem> itens;
    private bool morto;

    void Start()
    {
        GetComponent<UnityEngine.AI.NavMeshAgent>().speed = speed;
    }

    /// <summary>
    /// Several hits can land before Destroy takes effect, so the death runs only once.
    /// </summary>
    public void Dano(float dano)
    {
        hp -= dano;
        if (hp <= 0 && !morto)
        {
            morto = true;
            Ordas.instance.ZumbiMorto();

            // One roll for all entries; every entry whose range holds it drops.
            float sorteio = UnityEngine.Random.Range(0f, 1f);
            foreach (SpawnItem item in itens)
            {
                if (sorteio >= item.ChanceMin && sorteio <= item.ChanceMax)
                {
                    for (int i = 0; i < item.Quantidade; i++)
                    {
                        Instantiate(item.Prefab, transform.position, Quaternion.identity);
                    }
                }
            }

            Destroy(this.gameObject);
        }
    }
}
