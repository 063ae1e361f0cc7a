/*
 * Runs one match. On start it reads the chosen level and horde delay from the SceneLoader, spawns
 * the player at that level's spawn point and sets the Ordas horde state to the level's first wave.
 * When the player dies, GameOver copies the match stats into the coin fields, switches to a
 * slow-motion death camera and, after a delay, hides the horde and the player. Win fills the same
 * fields and adds a finishing bonus. The AdManager reward events credit the coins once, doubled or
 * not, and then load the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;

public class MatchController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to the controller that woke most recently.
    /// </summary>
    public static MatchController instance;
    public GameObject playerPrefab;
    /// <summary>
    /// 1-based level number. Ordas.instance.levels is indexed with levelStart - 1.
    /// </summary>
    public int levelStart = 1;
    public int preparationTime = 10;
    private GameObject playerInstance;
    private bool playerLoadedSent;

    public bool gameOver;
    public bool deathOver;
    public int gameOverReason;
    /// <summary>
    /// Length of the death sequence in real seconds. GameOver converts it for the slowed time
    /// scale.
    /// </summary>
    public float deathTime = 2.5f;
    /// <summary>
    /// Time.timeScale used while the death camera plays.
    /// </summary>
    public float slowDownDeath = 0.05f;

    public SceneLoader loader;

    public CinemachineVirtualCamera cmDeathCamera;
    public CinemachineVirtualCamera cmPlayerCamera;
    public CinemachineBrain cmBrain;
    public int finishGamePay = 10000;

    public delegate void PlayerLoaded();
    public static event PlayerLoaded onPlayerLoaded;

    public GameObject musicSource;
    public GameObject controllers;
    public int zombiesCoin;
    public int wavesCoin;
    public int levelsCoin;
    public int totalCoin;
    public bool finishedGame;

    public int zombiesKilled;
    public int wavesSurvived;    
    public int levelsSurvived;
    /// <summary>
    /// Guards ReceiveMatchCoins so coins are credited at most once per match.
    /// </summary>
    public bool paid;

    void Awake()
    {
        instance = this;
        loader = SceneLoader.instance;
    }

    void Start()
    {
        AdManager.onReward += RewardPlayerEvent;
        AdManager.onSkipReward += NotRewardPlayerEvent;

        // If SceneLoader.instance is missing, this access throws and the inspector values of
        // levelStart and preparationTime are kept. The level index below still uses levelStart.
        try
        {
            levelStart = loader.selectedLevel + 1;
            preparationTime = loader.selectedDelay;
        }
        catch
        {
            Debug.Log("Scene Loader Não encontrado");
        }

        SpawnPlayer(Ordas.instance.levels[levelStart - 1].playerSpawn);

        Ordas.instance.ordaAtual = Ordas.instance.levels[levelStart - 1].startWave;
        Ordas.instance.levelAtual = levelStart - 1;

        // Read after SpawnPlayer, so the camera comes from the player that exists at this point.
        cmPlayerCamera = Player.instance.tCamera.GetComponent<CinemachineVirtualCamera>();

        // Starting past the first level passes the index of the previous level to CallRetreat.
        // With levelStart 3 that index is 1.
        if (levelStart > 1)
        {
            Ordas.instance.CallRetreat(levelStart - 2, true);
        }
    }

    void OnDestroy()
    {
        // The AdManager events are static. Without unsubscribing, they would keep calling this
        // destroyed controller from later scenes.
        AdManager.onReward -= RewardPlayerEvent;
        AdManager.onSkipReward -= NotRewardPlayerEvent;
    }

    void Update()
    {
        // onPlayerLoaded is raised once, on the first frame the player is loaded.
        if (playerInstance != null && !playerLoadedSent && PlayerStatus.instance.isLoaded())
        {
            // The flag is set before raising the event, so it is not sent again on later frames,
            // even if a handler throws.
            playerLoadedSent = true;
            if (onPlayerLoaded != null)
            {
                onPlayerLoaded();
            }
        }
    }

    public void SpawnPlayer(Transform spawnPoint)
    {
        if (Player.instance != null)
        {
            Destroy(Player.instance.gameObject);
        }

        playerInstance = Instantiate(playerPrefab);
        playerInstance.transform.position = spawnPoint.position;
        playerInstance.transform.rotation = spawnPoint.rotation;
    }

    public void DeathEffect(bool activate, Transform deathCause)
    {
        // true starts the death view on the killer and slows time. false ends it by hiding the
        // horde and the player's parent object and restoring normal time.
        if (activate)
        {
            cmDeathCamera.Follow = deathCause;
            cmDeathCamera.LookAt = deathCause;

            cmPlayerCamera.enabled = false;
            cmDeathCamera.enabled = true;

            cmDeathCamera.gameObject.SetActive(true);

            Time.timeScale = slowDownDeath;
        }
        else
        {
            deathOver = true;

            Ordas.instance.gameObject.SetActive(false);
            Player.instance.transform.parent.gameObject.SetActive(false);

            Time.timeScale = 1;

            Debug.Log("deathOver");
        }
    }

    public void GameOver(int razao, Transform assassino)
    {
        // Only the first call to GameOver or Win takes effect; later calls are ignored.
        if (!gameOver)
        {
            zombiesCoin = PlayerStatus.instance.coins;
            zombiesKilled = Ordas.instance.zumbisMortos;
            wavesCoin = Ordas.instance.wavesCoin;
            levelsCoin = Ordas.instance.levelsCoin;
            wavesSurvived = Ordas.instance.wavesSurvived;
            levelsSurvived = Ordas.instance.levelsSurvived;
            // Example: 300 from kills, 200 from levels and 500 from waves give a totalCoin of
            // 1000.
            totalCoin = zombiesCoin + levelsCoin + wavesCoin;
            finishedGame = false;

            musicSource.SetActive(false);
            controllers.SetActive(false);

            gameOverReason = razao;
            gameOver = true;

            DeathEffect(true, assassino);

            // deathTime / (1/slowDownDeath) equals deathTime * slowDownDeath, so 2.5 * 0.05 =
            // 0.125 scaled seconds. WaitForSeconds runs on scaled time, so at timeScale 0.05 the
            // wait lasts 0.125 / 0.05 = 2.5 real seconds.
            StartCoroutine(finishDeath(deathTime / (1/slowDownDeath)));

            // levelUnlocked only ever grows, and the save is written only when it changes.
            if (Inv.Inventory.instance.levelUnlocked < Ordas.instance.levelAtual)
            {
                Inv.Inventory.instance.levelUnlocked = Ordas.instance.levelAtual;
                SaveSystem.SaveGame(Inv.Inventory.instance);
            }
        }
    }

    public IEnumerator finishDeath(float secondsDelay)
    {
        yield return new WaitForSeconds(secondsDelay);
        // Skips ending the death view if it has already ended.
        if(!deathOver)
        {
            DeathEffect(false, null);
        }
    }

    public void ReceiveMatchCoins(bool rewarded)
    {
        try
        {
            // If the inventory access throws before the flag is set, paid stays false and a later
            // call can try again.
            if (!paid)
            {
                if (rewarded)
                {
                    // Watching the ad doubles the payout: a totalCoin of 1000 credits 2000.
                    Inv.Inventory.instance.coins += totalCoin * 2;
                    SaveSystem.SaveGame(Inv.Inventory.instance);
                }
                else
                {
                    Inv.Inventory.instance.coins += totalCoin;
                    SaveSystem.SaveGame(Inv.Inventory.instance);
                }
                paid = true;
            }
        }
        catch
        {
            Debug.Log("Não foi possivel acessar o inventario geral");
        }
    }

    public void RewardButton()
    {
        // The result arrives later through AdManager.onReward or onSkipReward, which are handled
        // below.
        AdManager.instance.ShowRewardedVideo();
    }


    public void RewardPlayerEvent()
    {
        ReceiveMatchCoins(true);
        BackToMenu();
    } 
    public void NotRewardPlayerEvent()
    {
        ReceiveMatchCoins(false);
        BackToMenu();
    }

    

    public void Win()
    {
        if (!gameOver)
        {
            gameOverReason = 3;
            gameOver = true;

            zombiesCoin = PlayerStatus.instance.coins;
            zombiesKilled = Ordas.instance.zumbisMortos;
            wavesCoin = Ordas.instance.wavesCoin;
            levelsCoin = Ordas.instance.levelsCoin;
            wavesSurvived = Ordas.instance.wavesSurvived;
            levelsSurvived = Ordas.instance.levelsSurvived;
            // Winning adds twice finishGamePay (20000 with the default 10000) to the summed coins.
            // Unlike GameOver, no death camera, music change or time change is started here.
            totalCoin = zombiesCoin + levelsCoin + wavesCoin + finishGamePay * 2;
            finishedGame = true;

            if (Inv.Inventory.instance.levelUnlocked < Ordas.instance.levelAtual)
            {
                Inv.Inventory.instance.levelUnlocked = Ordas.instance.levelAtual;
                SaveSystem.SaveGame(Inv.Inventory.instance);
            }
        }
    }


    public void BackToMenu()
    {
        try
        {
            SceneLoader.instance.LoadScene("Menu");
        }
        catch
        {
            Debug.Log("impossivel voltar ao menu");
        }

    }

    public void Restart()
    {
        // Reloads the game scene with one argument, while the menu's IniciarJogo passes a second
        // argument of true.
        SceneLoader.instance.LoadScene("Teste");
    }
}
