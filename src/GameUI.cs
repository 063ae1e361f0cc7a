/*
 * Drives the in-match HUD from the MatchController, Ordas, PlayerStatus, Construcoes and Armas
 * singletons, which it reads every frame but never owns. Start only subscribes to static events.
 * The weapon sprites and button listeners are set up later in LateStart, once onPlayerLoaded
 * fires, because they need Armas and Construcoes data. Update then polls the singletons to refresh
 * the counters, the preparation timer, the retreat and wave banners and the end-of-match screens.
 * The weapon and construction wheels are mutually exclusive menus, and the button handlers pass
 * choices to Armas and Construcoes before closing their wheel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameUI : MonoBehaviour
{
    #region  Armas

    public Button armaPrimaria;
    public Image armaPrimariaImg;

    public Button armaSecundaria;
    public Image armaSecundariaImg;

    public Button armasWheel;
    /// <summary>
    /// True while the weapon buttons are shown. Only ArmasWheelOpen and ArmasWheelClose write it,
    /// so ArmasWheelClick and clicks outside the UI can toggle the wheel from it.
    /// </summary>
    public bool armasWheelOpen;
    public GameObject PcArmasWheel;

    #endregion

    #region  Construções

    public Button construcao1;
    public Image construcao1Img;
    public TMP_Text costText1;

    public Button construcao2;
    public Image construcao2Img;
    public TMP_Text costText2;

    
    public Button construcao3;
    public Image construcao3Img;
    public TMP_Text costText3;

    public Button construcoesWheel;
    /// <summary>
    /// Plays the same role as armasWheelOpen, for the three construction buttons.
    /// </summary>
    public bool construcoesWheelOpen;

    public GameObject PcConstrucoesWheel;
    #endregion

    

    #region  Dados

    public Image hpBarForeground;

    public TMP_Text contadorMortesText;
    public TMP_Text zumbisRestantesText;
    public TMP_Text collectedCoinsText;
    public TMP_Text materialsText;

    public TMP_Text ordaText;
    public TMP_Text ordaTitleText;

    public MultiLangText ordaTitle;
    public MultiLangText paraRecuar;
    public MultiLangText paraProximaOrda;
    
    public TMP_Text timerTitleText;
    public TMP_Text timerText;
    public GameObject timer;
    /// <summary>
    /// Last wave index shown. It starts at -1 so the first index read from Ordas, including 0,
    /// differs from it and triggers AnunciarOrda.
    /// </summary>
    public int ordaAtual = -1;
    public Transform ordaObject;
    public Transform retreatObject;
    /// <summary>
    /// Seconds the wave banner stays visible after AnunciarOrda; ordaTextTimer counts down from
    /// this value.
    /// </summary>
    public float ordaTextTime;
    private float ordaTextTimer;
    /// <summary>
    /// Seconds the retreat banner stays on once retreating starts; retreatTextTimer counts up
    /// toward this value.
    /// </summary>
    public float retreatTextTime = 5;
    private float retreatTextTimer = 0;
    #endregion
    
    #region  FimDeJogo

    public GameObject gameOverScreen;
    public TMP_Text gameOverRtext;

    public GameObject winScreen;
    
    #endregion

    public GameObject armasi;

    public TMP_Text zombiesCoin;
    public TMP_Text wavesCoin;
    public TMP_Text levelsCoin;
    public TMP_Text totalCoin;

    public TMP_Text rewardCoin;

    public TMP_Text zombiesCoinWin;
    public TMP_Text wavesCoinWin;
    public TMP_Text levelsCoinWin;
    public TMP_Text totalCoinWin;
    public TMP_Text rewardCoinWin;
    
    public MultiLangText zombiesCoinTitleText;
    public MultiLangText wavesCoinTitleText;
    public MultiLangText levelsCoinTitleText;
    public MultiLangText totalCoinTitleText;
    public MultiLangText finishedGameTitleText;
    
    public TMP_Text zombiesKilled;
    public TMP_Text wavesSurvived;
    public TMP_Text levelsSurvived;
    public TMP_Text total;

    public TMP_Text finishedGame;

    public TMP_Text zombiesKilledWin;
    public TMP_Text wavesSurvivedWin;
    public TMP_Text levelsSurvivedWin;
    public TMP_Text totalWin;

    public TMP_Text finishedGameWin;

    public GameObject dead;
    public GameObject invaded;
    public GameObject botaoCancelar;
    public GameObject pauseWindow;

    public Animator damageMark;

    // Start is called before the first frame update
    void Start()
    {
        // Setup needs Armas and Construcoes to be ready, so it waits for the player-loaded event
        // instead of running here.
        MatchController.onPlayerLoaded += LateStart;
        PlayerStatus.onPhit+=PlayerDamged;
    }

    // The events are static and outlive the scene: a destroyed UI is taken off them.
    void OnDestroy()
    {
        MatchController.onPlayerLoaded -= LateStart;
        PlayerStatus.onPhit -= PlayerDamged;
    }

    public void PlayerDamged()
    {
        // Fires the damage animation trigger on every hit reported through onPhit.
        damageMark.SetTrigger("DAM");
    }

    /// <summary>
    /// Fills each construction slot from Construcoes.construcoes by index, with one try per slot. A
    /// missing entry, such as index 2 in a list of two, disables only that slot and hides the
    /// grandparent object of its cost text. The sprite is read before AddListener, so a failing
    /// slot never gets a click handler. Listeners stack, so this must run only once, which
    /// LateStart ensures.
    /// </summary>
    void MobileAddListeners()
    {
        armaPrimaria.onClick.AddListener(SelecionarArmaPrimaria);
        armaSecundaria.onClick.AddListener(SelecionarArmaSecundaria);

        armasWheel.onClick.AddListener(ArmasWheelClick);


        try
        {
            construcao1Img.sprite = Construcoes.instance.construcoes[0].uiImage;
            construcao1.onClick.AddListener(SelecionarConstrucao1);
            costText1.text = "" + Construcoes.instance.construcoes[0].custo;
        }
        catch
        {
            construcao1.interactable = false;
            costText1.transform.parent.parent.gameObject.SetActive(false);
        }


        try
        {
            construcao2Img.sprite = Construcoes.instance.construcoes[1].uiImage;
            construcao2.onClick.AddListener(SelecionarConstrucao2);
            costText2.text = "" + Construcoes.instance.construcoes[1].custo;

        }
        catch
        {
            construcao2.interactable = false;
            costText2.transform.parent.parent.gameObject.SetActive(false);
        }


        try
        {
            construcao3Img.sprite = Construcoes.instance.construcoes[2].uiImage;
            construcao3.onClick.AddListener(SelecionarConstrucao3);
            costText3.text = "" + Construcoes.instance.construcoes[2].custo;

        }
        catch
        {
            construcao3.interactable = false;
            costText3.transform.parent.parent.gameObject.SetActive(false);
        }


        construcoesWheel.onClick.AddListener(ConstrucoesWheelClick);
    }

    void PcAddListeners()
    {
        armasWheel.onClick.AddListener(ArmasWheelClick);


        try
        {
            construcao1Img.sprite = Construcoes.instance.construcoes[0].uiImage;
            costText1.text = "" + Construcoes.instance.construcoes[0].custo;
        }
        catch
        {
            construcao1.interactable = false;
            costText1.transform.parent.parent.gameObject.SetActive(false);
        }


        try
        {
            construcao2Img.sprite = Construcoes.instance.construcoes[1].uiImage;
            costText2.text = "" + Construcoes.instance.construcoes[1].custo;

        }
        catch
        {
            construcao2.interactable = false;
            costText2.transform.parent.parent.gameObject.SetActive(false);
        }


        try
        {
            construcao3Img.sprite = Construcoes.instance.construcoes[2].uiImage;
            costText3.text = "" + Construcoes.instance.construcoes[2].custo;

        }
        catch
        {
            construcao3.interactable = false;
            costText3.transform.parent.parent.gameObject.SetActive(false);
        }


        construcoesWheel.onClick.AddListener(ConstrucoesWheelClick);
    }

    /// <summary>
    /// Runs once per subscription: it unsubscribes itself at the end, so a repeated onPlayerLoaded
    /// cannot add the button listeners twice.
    /// </summary>
    void LateStart()
    {
        armasi = Armas.instance.gameObject;
        Debug.Log("PRIMARIA = " + Armas.instance.primaria.nome.GetText());
        armaPrimariaImg.sprite = Armas.instance.primaria.uiImage;
        armaSecundariaImg.sprite = Armas.instance.secundaria.uiImage;

        MobileAddListeners();

        MatchController.onPlayerLoaded -= LateStart;
    }

    // Update is called once per frame
    void Update()
    {
        // Treats hp as a 0 to 100 value, so an hp of 75 gives a fill of 0.75.
        hpBarForeground.fillAmount = PlayerStatus.instance.hp / 100f;

        contadorMortesText.text = "" + Ordas.instance.zumbisMortos;
        zumbisRestantesText.text = "" + Ordas.instance.zumbisVivos;
        collectedCoinsText.text = "" + PlayerStatus.instance.coins;
        materialsText.text = "" + PlayerStatus.instance.materials;

        // This block runs every frame while gameOver stays set, so the screens are activated again
        // and EscreverResultadoFinal rewrites the results on each of those frames.
        if (MatchController.instance.gameOver)
        {
            // deathOver selects the full end screen; without it, only the short dead or invaded
            // message is shown. Reasons 0 and 3 are handled by name, and every other reason gets
            // the invasion text.
            if (MatchController.instance.deathOver)
            {
                //Exibe menu de fim de jogo
                if (MatchController.instance.gameOverReason == 0)
                {
                    gameOverScreen.SetActive(true);
                    gameOverRtext.text = "Você morreu";
                }
                else if (MatchController.instance.gameOverReason == 3)
                {
                    winScreen.SetActive(true);
                }
                else
                {
                    gameOverScreen.SetActive(true);
                    gameOverRtext.text = "Os zumbis invadiram o acampamento";
                }

                EscreverResultadoFinal();

            }
            else//Mostra mensagem de game over e some com os menus normais
            {
                if (MatchController.instance.gameOverReason == 0)
                    dead.SetActive(true);
                else if (MatchController.instance.gameOverReason == 1)
                {
                    invaded.SetActive(true);

                }
                else if (MatchController.instance.gameOverReason == 3)
                {
                    winScreen.SetActive(true);
                    // A win never sets deathOver, so its results are written here.
                    EscreverResultadoFinal();
                }

            }

        }

        if (Construcoes.instance.modoConfirmar)
        {
            botaoCancelar.SetActive(true);
        }
        else
        {
            botaoCancelar.SetActive(false);
        }

        if (Ordas.instance.ordaQueued && !MatchController.instance.gameOver)
        {
            timer.SetActive(true);
            // Seconds left are truncated toward zero: a preparationTime of 30 with preparacaoTimer
            // at 12.6 shows 17.
            timerText.text = "" + ((int) (MatchController.instance.preparationTime - Ordas.instance.preparacaoTimer));
            timerTitleText.text = paraProximaOrda.GetText();
        }
        else
        {
            timer.SetActive(false);
        }

        // A click on empty screen space closes any open wheel. A click on a UI element is left to
        // its button, so pressing a wheel button does not close that wheel first.
        if(Input.GetMouseButtonDown(0))
        if(!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            
            if (armasWheelOpen)
            {
                ArmasWheelClose();
            }
            

            if (construcoesWheelOpen)
            {
                ConstrucoesWheelClose();
            }
            
        }

        // retreatTextTimer grows only while retreating and is zeroed as soon as retreating stops,
        // so each retreat gets a fresh retreatTextTime window.
        if (Ordas.instance.retreating)
        {
            retreatObject.gameObject.SetActive(true);
            retreatTextTimer+=Time.deltaTime;
        }
        else
        {
            retreatTextTimer=0;
            retreatObject.gameObject.SetActive(false);
        }

        // After the retreat's own line, so the text stays hidden once its time is up.
        if(retreatTextTimer> retreatTextTime)
        {
            retreatObject.gameObject.SetActive(false);
        }

        //Pre Horda
        if (ordaAtual != Ordas.instance.ordaAtual)
        {
            ordaAtual = Ordas.instance.ordaAtual;
            AnunciarOrda();
        }
        
        // The banner hides once the countdown reaches zero or below. With an ordaTextTime of 3, it
        // stays up for about three seconds of scaled time.
        if (ordaTextTimer > 0)
        {
            ordaTextTimer = ordaTextTimer - Time.deltaTime;
        }
        else
        {
            ordaObject.gameObject.SetActive(false);
        }



    }
    /// <summary>
    /// Writes the same totals into both the game-over and the win panels, so whichever screen is
    /// active shows current values. Each coin figure gets a leading plus sign, while the reward
    /// line shows twice totalCoin with no sign: a totalCoin of 150 shows +150 and 300. Each label
    /// is the MultiLangText title text followed by the raw count.
    /// </summary>
    public void EscreverResultadoFinal()
    {
        zombiesCoin.text = "+"+MatchController.instance.zombiesCoin.ToString();
        wavesCoin.text ="+"+ MatchController.instance.wavesCoin.ToString();
        levelsCoin.text ="+"+ MatchController.instance.levelsCoin.ToString();
        totalCoin.text ="+"+ MatchController.instance.totalCoin.ToString();
        
        rewardCoin.text = (MatchController.instance.totalCoin*2).ToString();
        
        zombiesKilled.text = zombiesCoinTitleText.GetText()+": " + MatchController.instance.zombiesKilled;
        wavesSurvived.text = wavesCoinTitleText.GetText()+": " + MatchController.instance.wavesSurvived;
        levelsSurvived.text = levelsCoinTitleText.GetText()+": " + MatchController.instance.levelsSurvived;
        total.text = totalCoinTitleText.GetText();

        finishedGame.text = finishedGameTitleText.GetText();

        
        //WIn
        zombiesCoinWin.text = "+"+ MatchController.instance.zombiesCoin.ToString();
        wavesCoinWin.text ="+"+ MatchController.instance.wavesCoin.ToString();
        levelsCoinWin.text ="+"+ MatchController.instance.levelsCoin.ToString();
        totalCoinWin.text ="+"+ MatchController.instance.totalCoin.ToString();
        
        rewardCoinWin.text = (MatchController.instance.totalCoin*2).ToString();
        
        zombiesKilledWin.text = zombiesCoinTitleText.GetText()+": " +MatchController.instance.zombiesKilled;
        wavesSurvivedWin.text = wavesCoinTitleText.GetText()+": " +MatchController.instance.wavesSurvived;
        levelsSurvivedWin.text = levelsCoinTitleText.GetText()+": " +MatchController.instance.levelsSurvived;
        totalWin.text = totalCoinTitleText.GetText();

        finishedGameWin.text = finishedGameTitleText.GetText();
    }
    #region  Botoes e Funcionalidades

    public void PauseGame()
    {
        // A time scale of 0 makes Time.deltaTime zero, so the wave and retreat banner timers
        // freeze while paused even though Update keeps running.
        Time.timeScale = 0;
    }
    public void UnPauseGame()
    {
        Time.timeScale = 1;
    }

    public void SelecionarArmaPrimaria()
    {
        // The weapon handlers pass slot numbers 1 and 2 to SelectWeapon, while the construction
        // handlers pass zero-based indices.
        Armas.instance.SelectWeapon(1);
        ArmasWheelClose();
    }
    public void SelecionarArmaSecundaria()
    {
        Armas.instance.SelectWeapon(2);
        ArmasWheelClose();
    }

    public void SelecionarConstrucao1()
    {
        // This index is the position in Construcoes.construcoes that MobileAddListeners used for
        // this button's sprite and cost.
        Construcoes.instance.ModoConstrucao(0);
        ConstrucoesWheelClose();
    }
    public void SelecionarConstrucao2()
    {
        Construcoes.instance.ModoConstrucao(1);
        ConstrucoesWheelClose();
    }
    public void SelecionarConstrucao3()
    {
        Construcoes.instance.ModoConstrucao(2);
        ConstrucoesWheelClose();
    }


    public void ArmasWheelClick()
    {
        if (armasWheelOpen)
        {
            ArmasWheelClose();
        }
        else
        {
            ArmasWheelOpen();
        }
    }
    public void ConstrucoesWheelClick()
    {
        if (construcoesWheelOpen)
        {
            ConstrucoesWheelClose();
        }
        else
        {
            ConstrucoesWheelOpen();
        }
    }
    /// <summary>
    /// Opening the construction wheel closes the weapon wheel, and ArmasWheelOpen does the reverse,
    /// so at most one wheel is open at a time.
    /// </summary>
    void ConstrucoesWheelOpen()
    {
        construcao1.gameObject.SetActive(true);
        construcao2.gameObject.SetActive(true);
        construcao3.gameObject.SetActive(true);

        construcoesWheelOpen = true;

        //Verificar se tem material pra renderizar os botões como interativo ou não
        // A slot with no construction configured stays disabled.
        if(Construcoes.instance.construcoes.Count < 1 || Construcoes.instance.construcoes[0].custo>PlayerStatus.instance.materials)
        {
            // A cost of 50 with 40 materials lands here. The state is set only when the wheel
            // opens, so it does not change while the wheel stays open, even if materials rise.
            construcao1.interactable = false;
        }
        else
        {
            construcao1.interactable =true;
        }

        if(Construcoes.instance.construcoes.Count < 2 || Construcoes.instance.construcoes[1].custo>PlayerStatus.instance.materials)
        {
            construcao2.interactable = false;
        }
        else
        {
            construcao2.interactable =true;
        }

        if(Construcoes.instance.construcoes.Count < 3 || Construcoes.instance.construcoes[2].custo>PlayerStatus.instance.materials)
        {
            construcao3.interactable = false;
        }
        else
        {
            construcao3.interactable =true;
        }



        ArmasWheelClose();
        PcConstrucoesWheel.SetActive(true);
    }
    void ConstrucoesWheelClose()
    {
        construcao1.gameObject.SetActive(false);
        construcao2.gameObject.SetActive(false);
        construcao3.gameObject.SetActive(false);

        construcoesWheelOpen = false;

        PcConstrucoesWheel.SetActive(false);
    }
    void ArmasWheelOpen()
    {
        armaPrimaria.gameObject.SetActive(true);
        armaSecundaria.gameObject.SetActive(true);

        armasWheelOpen = true;

        ConstrucoesWheelClose();

        PcArmasWheel.SetActive(true);

    }
    void ArmasWheelClose()
    {
        armaPrimaria.gameObject.SetActive(false);
        armaSecundaria.gameObject.SetActive(false);

        armasWheelOpen = false;

        PcArmasWheel.SetActive(false);

    }

    /// <summary>
    /// Shows the wave number counting from 1, so index 0 displays 1. Resetting ordaTextTimer
    /// restarts the visible window that Update counts down.
    /// </summary>
    void AnunciarOrda()
    {
        ordaObject.gameObject.SetActive(true);
        ordaText.text = "" + (ordaAtual+1);
        ordaTitleText.text = ordaTitle.GetText();
        ordaTextTimer = ordaTextTime;

    }

    public void RetornarAoMenu()
    {
        MatchController.instance.BackToMenu();
    }
    public void RestartGame()
    {
        MatchController.instance.Restart();
    }
    #endregion
}
