/*
 * Runs a zombie match as waves grouped into levels. Each wave's zombies are queued with random
 * delays near the current level's spawn zones and instantiated as their delays pass. When a wave
 * is cleared, the next wave is queued after a preparation time. Once the next level's start wave
 * is near, the current level's dynamitable barricades are blown up instead, and waves pause until
 * the level zone event reports the new level. Coins and survival counts accrue along the way, and
 * running out of waves signals a win.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MultiLangText {
    public static List<string> idiomasNome;
    public List<string> texts;

    public string GetText() {
        return (texts[0]);
    }
}

[System.Serializable]
public class Orda {
    int tamanho;
    public List<OrdaElement> ordaElements;

    /// <summary>
    /// The sum is cached on the first call, so elements of 3 and 5 give 8; a zero total is summed
    /// again on every call.
    /// </summary>
    public int GetTamanho() {
        if (tamanho == 0) {
            foreach (var item in ordaElements) {
                tamanho += item.number;
            }
        }
        return tamanho;
    }
}

[System.Serializable]
public class OrdaElement {
    [SerializeField] public GameObject zombiePrefab;
    [SerializeField] public int number;
}

public class Ordas : MonoBehaviour {
    public static Ordas instance;
    public List<Orda> ordas;
    public List<Level> levels;
    public float spawnRaioMin;
    public float spawnRaioMax;
    public int ordaAtual;
    public int levelAtual;
    public int zumbisMortos;
    public Transform enemysParent;
    public int zumbisVivos;
    public bool ordaQueued;
    public float preparacaoTimer;
    public float spawnTimeVariation = 7;
    public bool retreating;
    public float retreatTimer;
    List<QueuedInstance> queuedInstances;
    float queuesTimer;
    public float retreatExplosionRadius = 2;
    public GameObject explosionObject;
    int preparacaoTime;
    /// <summary>
    /// True until the first wave spawns, which keeps index 0 instead of advancing.
    /// </summary>
    private bool startWave = true;

    public int wavesSurvived;
    public int levelsSurvived;

    public int wavesCoin;
    public int levelsCoin;
    public int levelCoinGeneratorMultiplier = 100;
    public int waveCoinGeneratorDivider = 2;

    void Awake() {
        instance = this;
    }

    void Start() {
        queuedInstances = new List<QueuedInstance>();
        ordaQueued = true;
        preparacaoTime = MatchController.instance.preparationTime;
        preparacaoTimer = 0;
        Level.EnterLevelZone += EnterLevelZone;
    }

    // The event is static and outlives the scene.
    void OnDestroy() {
        Level.EnterLevelZone -= EnterLevelZone;
    }

    void Update() {
        if (queuedInstances.Count > 0) {
           
            // Delays count from when the queue became non-empty, because the timer resets while it
            // is empty.
            queuesTimer += Time.deltaTime;
            // At most one instance spawns per frame; breaking right after Remove also keeps the
            // loop off the changed list.
            foreach (var item in queuedInstances) {
                if (queuesTimer>item.time) {
                    Instantiate(item.prefab, item.position, item.rotation, item.parent);
                    queuedInstances.Remove(item);
                    break;
                }
            }
        }
        else {
            queuesTimer = 0;
        }

        // Setting ordaQueued or retreating below keeps a cleared wave from being handled twice.
        if (zumbisVivos <= 0 && !ordaQueued && !retreating) {

            int proximoLevel = levelAtual + 1;

            if (proximoLevel >= levels.Count) {
                ordaQueued = true;
                preparacaoTimer = 0;
                wavesSurvived++;
                // With divider 2 and ordaAtual 4, (4 + 1.1) / 2 = 2.55 truncates to 2, giving 4
                // coins.
                wavesCoin += (int)((ordaAtual + 1.1f) / waveCoinGeneratorDivider)*2;
            }
            else {
                    // With the next level's startWave at 5, this fires once wave index 3 is
                    // cleared, since 3 + 1 >= 4.
                    if ((ordaAtual + 1) >= (levels[proximoLevel].startWave - 1)) {
                        levelsSurvived++;
                        levelsCoin += ((levelAtual+1)*levelCoinGeneratorMultiplier)*2;
                        //call retreat
                        CallRetreat();
                        // Raised after CallRetreat, which acts on the level being left;
                        // EnterLevelZone then waits for the new index.
                        levelAtual++;
                    }
                    else {
                        ordaQueued = true;
                        preparacaoTimer = 0;
                        wavesSurvived++;
                        wavesCoin += (int)((ordaAtual + 1.1f) / waveCoinGeneratorDivider) *2;
                    }
                
            }
            
        }
        if (ordaQueued && !retreating) {
            // The wave about to spawn is ordaAtual itself only for the first one.
            if ((startWave ? ordaAtual : ordaAtual + 1) < ordas.Count) {
                preparacaoTimer += Time.deltaTime;
                if (preparacaoTimer > preparacaoTime) {
                    ordaQueued = false;
                    if (!startWave) {
                        ordaAtual++;
                    }
                    else {
                        startWave = false;
                    }
                    SpawnOrda(ordaAtual);
                }
            }
            else {
                //signal win
                levelsSurvived++;
                levelsCoin += ((levelAtual + 1) * levelCoinGeneratorMultiplier)*2;
                MatchController.instance.Win();
            }
        }

        if (retreating) {
            retreatTimer += Time.deltaTime;
        }
        else {
            retreatTimer = 0;
        }
    }

    public void RetreatKill() {
        print("retreat kill !!!!!!!!");
    }

    public void EnterLevelZone(int level) {
        if (retreating && level == levelAtual) {
            retreating = false;
            print("retreated !!!!!!!!");
        }
    }

    public void CallRetreat() {
        CallRetreat(levelAtual, false);
        retreating = true;
    }

    /// <summary>
    /// Dynamitable barricades explode, unless silently is set, and destroy construction pieces
    /// within retreatExplosionRadius by hitting them for more than their hp. Other barricades are
    /// halved when under 50 hp and set to 50 otherwise, so 40 becomes 20 and 80 becomes 50.
    /// </summary>
    public void CallRetreat(int level, bool silently) {
        int barricadasNum = levels[level].barricadas.Count;
        List<int> removeIndex = new List<int>();
        for (int i = 0; i < barricadasNum; i++) {
            BarricadaDeFase b = levels[level].barricadas[i];
            if (b.dinamitavel) {
                // Indices are removed afterwards in reverse, so earlier removals do not shift
                // later ones or disturb this loop.
                removeIndex.Add(levels[level].barricadas.IndexOf(b));
                explosionObject.transform.position = b.gameObject.transform.position;
                if (!silently) {
                    Destroy(Instantiate(explosionObject), 10);
                }
                Destroy(b.gameObject);

                // b.transform is still readable here because Unity defers Destroy to the end of
                // the frame.
                Collider[] colliders = Physics.OverlapSphere(b.transform.position, retreatExplosionRadius, 1 << LayerMask.NameToLayer("Construction"));
                foreach (var item in colliders) {
                    if (item.TryGetComponent(out ConstrucaoInstance construcaoInstance)) {
                        construcaoInstance.Hit(construcaoInstance.hp + 1);
                    }
                }
            }
            else {
                if (b.hp < 50) {
                    b.hp = b.hp / 2;
                }
                else {
                    b.hp = 50;
                }
            }
        }
        removeIndex.Reverse();
        foreach (int item in removeIndex) {
            levels[level].barricadas.RemoveAt(item);
        }
        print("calling retreat !!!!!!!!");
    }

    public void SpawnOrda(int orda) {
        ordaAtual = orda;
        // The count is set to the whole wave at once, although the instances appear later from the
        // queue.
        zumbisVivos = ordas[ordaAtual].GetTamanho();
        foreach (var item in ordas[ordaAtual].ordaElements) {
            for (int i = 0; i < item.number; i++) {
                SpawnZombie(item.zombiePrefab);
            }
        }
    }

    public void ZumbiMorto() {
        zumbisMortos++;
        zumbisVivos--;
    }

    public void SpawnZombie(GameObject prefab) {
        // Picks a random spawn zone of the current level, offset by up to one unit on X and Z.
        Vector3 spawnPosition = (new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f))) + LevelAtual().zombieSpawnZones[UnityEngine.Random.Range(0, LevelAtual().zombieSpawnZones.Count)].position;
        // Snaps to the nearest navmesh point within 5 units when one exists, and otherwise keeps
        // the raw point.
        if (UnityEngine.AI.NavMesh.SamplePosition(spawnPosition, out UnityEngine.AI.NavMeshHit hit, 5f, UnityEngine.AI.NavMesh.AllAreas)) {
            spawnPosition = hit.position;
        }
        // The delay is uniform between 0 and spawnTimeVariation seconds of queuesTimer.
        queuedInstances.Add(new QueuedInstance(prefab, UnityEngine.Random.Range(0, spawnTimeVariation), spawnPosition, prefab.transform.rotation, enemysParent));
    }

    public Level LevelAtual() {
        return levels[levelAtual];
    }
    public Level LevelAnterior() {
        return levels[levelAtual -1];
    }
}

public class QueuedInstance {

    public QueuedInstance(GameObject prefab, float time, Vector3 position, Quaternion rotation, Transform parent) {
        this.prefab = prefab;
        this.time = time;
        this.position = position;
        this.rotation = rotation;
        this.parent = parent;
    }

    public GameObject prefab;
    public float time;
    public Vector3 position;
    public Quaternion rotation;
    public Transform parent;
}
