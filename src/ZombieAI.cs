using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks to the nearest barricade of the current level or one left from the level before, or to
/// the player once none is left or the zombie is inside the level zone. A placed construction in
/// reach is struck before anything else.
/// </summary>
public class ZombieAI : MonoBehaviour
{
    public float danoAconstrucao;
    public float danoBarricada;
    public float danoPlayer;
    public float alcance;
    public float intervaloAtaque;
    private float ataqueTimer;
    private UnityEngine.AI.NavMeshAgent agente;

    void Start()
    {
        agente = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    void Update()
    {
        if (MatchController.instance.gameOver)
        {
            return;
        }

        ataqueTimer += Time.deltaTime;

        Level level = Ordas.instance.LevelAtual();
        BarricadaDeFase alvo = null;
        if (!level.ImInsideYou(gameObject.GetInstanceID()))
        {
            float menorDistancia = Mathf.Infinity;
            alvo = MaisProxima(level.barricadas, alvo, ref menorDistancia);
            // Barricades left standing by the retreat from the level before are targets too.
            if (Ordas.instance.levelAtual > 0)
            {
                alvo = MaisProxima(Ordas.instance.LevelAnterior().barricadas, alvo, ref menorDistancia);
            }
        }

        bool playerVivo = PlayerStatus.instance != null && PlayerStatus.instance.isAlive;

        if (alvo != null)
        {
            agente.SetDestination(alvo.transform.position);
        }
        else if (playerVivo)
        {
            agente.SetDestination(Player.instance.transform.position);
        }

        if (ataqueTimer >= intervaloAtaque)
        {
            ConstrucaoInstance construcao = ConstrucaoNoAlcance();
            if (construcao != null)
            {
                construcao.Hit(danoAconstrucao);
                ataqueTimer = 0;
            }
            else if (alvo != null)
            {
                if (Vector3.Distance(transform.position, alvo.transform.position) <= alcance)
                {
                    alvo.Hit(danoBarricada, transform);
                    ataqueTimer = 0;
                }
            }
            else if (playerVivo)
            {
                if (Vector3.Distance(transform.position, Player.instance.transform.position) <= alcance)
                {
                    PlayerStatus.instance.Dano(danoPlayer, transform);
                    ataqueTimer = 0;
                }
            }
        }
    }

    /// <summary>The barricade of the list nearer than menorDistancia (which it lowers), else alvo.</summary>
    BarricadaDeFase MaisProxima(List<BarricadaDeFase> barricadas, BarricadaDeFase alvo, ref float menorDistancia)
    {
        foreach (BarricadaDeFase b in barricadas)
        {
            // Destroyed barricades can still be listed until they are removed.
            if (b != null)
            {
                float distancia = Vector3.Distance(transform.position, b.transform.position);
                if (distancia < menorDistancia)
                {
                    menorDistancia = distancia;
                    alvo = b;
                }
            }
        }
        return alvo;
    }

    ConstrucaoInstance ConstrucaoNoAlcance()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, alcance, 1 << LayerMask.NameToLayer("Construction"));
        foreach (Collider item in colliders)
        {
            // Previews still being placed are ignored.
            ConstrucaoInstance construcao = item.GetComponentInParent<ConstrucaoInstance>();
            if (construcao != null && !construcao.instancingMode)
            {
                return construcao;
            }
        }
        return null;
    }
}
