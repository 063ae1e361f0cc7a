/*
 * Drives the main menu. It shows a coin counter refreshed every frame, an options window for
 * quality level and audio volume, and one shared shop window that lists either weapons or
 * constructions from Inv.Inventory. Each shop entry is built from a prefab and gets a buy, equip
 * or unequip button according to the item's status. Equipping opens a slot picker whose buttons
 * call back into the inventory, after which the list is rebuilt and the 3D weapon previews are
 * refreshed. A match-config panel picks a level and a horde delay, which are written to
 * SceneLoader before the game scene loads, and the purchase methods forward to IAPManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using TMPro;
using UnityEngine.SceneManagement;
using Inv;

public class MenuUi : MonoBehaviour
{
    public GameObject window;

    public GameObject windowItens;
    /// <summary>
    /// 0 lists weapons and 1 lists constructions. UpdateWindow reads it to choose the list.
    /// </summary>
    public int windowNumber;

    public GameObject armaUiPrefab;
    public GameObject constructUiPrefab;

    public MultiLangText buyText;
    public MultiLangText equipText;
    public MultiLangText unequipText;
    public MultiLangText dmgText;
    public MultiLangText fireRateText;

    public GameObject weaponSlotSelection;
    public GameObject constructionSlotSelection;

    public Button selectWeapon1;
    public Button selectWeapon2;

    public Button selectConstruction1;
    public Button selectConstruction2;
    public Button selectConstruction3;

    public Image selectedWeapon1;
    public Image selectedWeapon2;

    public Image selectedConstruction1;
    public Image selectedConstruction2;
    public Image selectedConstruction3;

    /// <summary>
    /// Values that map to a full bar: a weapon's damage times pellets, and its fire rate, are
    /// divided by these.
    /// </summary>
    public float dmgRateVirtuaMax = 500;
    public float fireRateVirtuaMax = 1000;


    public GameObject opcoesWindow;
    public AudioMixer mixer;

    public Button btnVeryLow;
    public Button btnLow;
    public Button btnMedium;
    public Button btnHigh;
    public Button btnVeryHigh;

    public Slider sliderMusica;
    public Slider sliderEfeitos;

    public TMP_Text coins;

    public Transform gun3dSlot1;
    public Transform gun3dSlot2;

    /// <summary>
    /// One entry per selectable level. Its length is the upper bound for selectedLevel.
    /// </summary>
    public MultiLangText[] levelTexts;
    /// <summary>
    /// 0-based index, compared with Inventory.levelUnlocked to decide whether the level can be
    /// started.
    /// </summary>
    public int selectedLevel = 0;
    public TMP_Text levelSelectionText;

    public GameObject matchConfigWindow;
    public Button levelSelectorPlus;
    public Button levelSelectorMinus;
    public Button botaoJogar;
    /// <summary>
    /// Horde delay shown in the match-config panel. HordeDelayMinus keeps it at 1 or more.
    /// </summary>
    public int selectedDelay = 10;
    public TMP_Text HordeDelayNumberText;
    public Button HordeDelaySelectorPlus;
    public Button HordeDelaySelectorMinus;
    public GameObject levelLockedText;
    public TMP_Text jogarButtonText;

    public MultiLangText jogarTexto;
    public MultiLangText confirmarTexto;

    void Start()
    {
        // Shows the weapons already equipped in the inventory as soon as the menu opens.
        Update3d();

        levelSelectorPlus.onClick.AddListener(levelSelectionPlus);
        levelSelectorMinus.onClick.AddListener(levelSelectionMinus);

        HordeDelaySelectorPlus.onClick.AddListener(HordeDelayPlus);
        HordeDelaySelectorMinus.onClick.AddListener(HordeDelayMinus);
    }

    void Update()
    {
        coins.text = Inv.Inventory.instance.coins.ToString();
    }

    public void QuitGame()
    {
        Debug.Log("QUIT");
        Application.Quit();
    }

    public void Jogar()
    {
        
        // The same button works in two steps. The first press opens the panel reset to level 0 and
        // delay 10; a press while the panel is open starts the match.
        if (!matchConfigWindow.activeSelf)
        {
            matchConfigWindow.SetActive(true);
            
            selectedDelay = 10;
            selectedLevel = 0;
            levelSelectionText.text = levelTexts[selectedLevel].GetText();
            jogarButtonText.text = confirmarTexto.GetText();
            levelSelectionText.color = Color.white;
            levelLockedText.SetActive(false);

            HordeDelayNumberText.text = selectedDelay.ToString();

            levelSelectorMinus.interactable = false;
            // With a single level, both level arrows start disabled.
            levelSelectorPlus.interactable = levelTexts.Length > 1;
            HordeDelaySelectorMinus.interactable = true;
        }
        else
        {
            // Repeats the lock test made by the arrow handlers. A locked choice only logs, and the
            // panel stays open.
            if(selectedLevel <= Inv.Inventory.instance.levelUnlocked)
            {
                // SceneLoader carries the choice into the game scene, where MatchController reads
                // selectedLevel and selectedDelay.
                SceneLoader.instance.selectedLevel = selectedLevel;
                SceneLoader.instance.selectedDelay = selectedDelay;

                IniciarJogo();
            }
            else
            {
                Debug.Log("Level bloqueado!");
            }
        }
        
    }

    public void VoltarDaMatchConfigs()
    {
        jogarButtonText.text = jogarTexto.GetText();
        matchConfigWindow.SetActive(false);
        // Re-enables the play button, since the level arrows may have disabled it for a locked
        // level.
        botaoJogar.interactable = true;
    }

    public void HordeDelayPlus()
    {
        selectedDelay = 1 + selectedDelay;
        HordeDelayNumberText.text = selectedDelay.ToString();

        // After the increment, the minus arrow is enabled once the delay is 2 or more.
        if(selectedDelay-1 < 1)
        {
            HordeDelaySelectorMinus.interactable = false;
        }
        else
        {
            HordeDelaySelectorMinus.interactable = true;
        }
    }    
    public void HordeDelayMinus()
    {
        int potentialSelection = selectedDelay - 1;

        // The delay never drops below 1. From 2, one press gives 1 and disables the minus arrow.
        if(potentialSelection >= 1)
        {
            selectedDelay = potentialSelection;
        }

        if (selectedDelay - 1 < 1)
        {
            HordeDelaySelectorMinus.interactable = false;
        }
        else
        {
            HordeDelaySelectorMinus.interactable = true;
        }

        HordeDelayNumberText.text = selectedDelay.ToString();
    }

    public void levelSelectionPlus()
    {
        int potentialSelection = 1 + selectedLevel;
        
        // Clamps at the last index, and both arrows are then set from potentialSelection. Example
        // with 3 levels and selectedLevel 1: potentialSelection 2 is taken, 2 + 1 >= 3 disables
        // plus, and minus stays enabled.
        if(potentialSelection < levelTexts.Length)
        {
            selectedLevel = potentialSelection;
        }

        levelSelectionText.text = levelTexts[selectedLevel].GetText();

        if(potentialSelection + 1 >= levelTexts.Length)
        {
            levelSelectorPlus.interactable = false;
        }
        else
        {
            levelSelectorPlus.interactable = true;
        }
        if (potentialSelection - 1 < 0)
        {
            levelSelectorMinus.interactable = false;
        }
        else
        {
            levelSelectorMinus.interactable = true;
        }

        // A level past levelUnlocked is shown grey with the locked label, and the play button is
        // disabled.
        if (selectedLevel > Inv.Inventory.instance.levelUnlocked)
        {
            levelSelectionText.color = Color.gray;
            botaoJogar.interactable = false;
            levelLockedText.SetActive(true);
        }
        else
        {
            levelSelectionText.color = Color.white;
            botaoJogar.interactable = true;
            levelLockedText.SetActive(false);
        }
    }

    public void levelSelectionMinus()
    {
        int potentialSelection = selectedLevel - 1;

        // Mirrors levelSelectionPlus. From index 1, potentialSelection 0 is taken and 0 - 1 < 0
        // disables minus.
        if (potentialSelection >= 0)
        {
            selectedLevel = potentialSelection;
        }

        levelSelectionText.text = levelTexts[selectedLevel].GetText();

        if (potentialSelection - 1 < 0)
        {
            levelSelectorMinus.interactable = false;
        }
        else
        {
            levelSelectorMinus.interactable = true;
        }

        if (potentialSelection + 1 >= levelTexts.Length)
        {
            levelSelectorPlus.interactable = false;
        }
        else
        {
            levelSelectorPlus.interactable = true;
        }

        if (selectedLevel > Inv.Inventory.instance.levelUnlocked)
        {
            levelSelectionText.color = Color.gray;
            botaoJogar.interactable = false;
            levelLockedText.SetActive(true);
        }
        else
        {
            levelSelectionText.color = Color.white;
            botaoJogar.interactable = true;
            levelLockedText.SetActive(false);
        }
    }

    public void IniciarJogo()
    {
        SceneLoader.instance.LoadScene("Teste", true);
    }

    public void VeryLow()
    {
        MudarGraficos(0);
    }
    public void Low()
    {
        MudarGraficos(1);
    }
    public void Medium()
    {
        MudarGraficos(2);
    }
    public void High()
    {
        MudarGraficos(3);
    }
    public void VeryHigh()
    {
        // Very high uses quality index 5, not 4. UpdateGraphicBtns matches it with case 5.
        MudarGraficos(5);
    }

    public void MudarGraficos(int level)
    {
        // An index into the project's quality levels. The buttons are then refreshed so the
        // current level's button is disabled.
        QualitySettings.SetQualityLevel(level);
        UpdateGraphicBtns();
    }

    public void MusicaVolume(float volume)
    {
        // Log10 of 0 is negative infinity, so zero volume is sent as -80 dB instead.
        if (volume == 0)
        {
            mixer.SetFloat("music", -80);
        }
        else
        {
            // Converts a linear slider value to decibels: 1 gives 0 dB, 0.5 about -6 dB and 0.1
            // gives -20 dB.
            mixer.SetFloat("music", Mathf.Log10(volume) * 20);
        }
    }
    public void EffectsVolume(float volume)
    {
        if (volume == 0)
        {
            mixer.SetFloat("effects", -80);
        }
        else
        {
            // Same conversion as MusicaVolume, applied to the effects parameter.
            mixer.SetFloat("effects", Mathf.Log10(volume) * 20);
        }
    }
    public void Opcoes()
    {
        opcoesWindow.SetActive(true);
        UpdateGraphicBtns();

        float value;

        mixer.GetFloat("music", out value);
        // Inverse of the volume conversion: -6 dB gives about 0.5 and -80 dB gives 0.0001, so the
        // sliders start at the mixer's current levels.
        sliderMusica.value = Mathf.Pow(10, value / 20);

        mixer.GetFloat("effects", out value);
        sliderEfeitos.value = Mathf.Pow(10, value / 20);
    }

    void UpdateGraphicBtns()
    {
        // All buttons are enabled first, then the active level's button is disabled. A quality
        // level of 4, or above 5, leaves every button enabled.
        btnVeryLow.interactable = true;
        btnLow.interactable = true;
        btnMedium.interactable = true;
        btnHigh.interactable = true;
        btnVeryHigh.interactable = true;

        switch (QualitySettings.GetQualityLevel())
        {
            case 0:
                btnVeryLow.interactable = false;
                break;

            case 1:
                btnLow.interactable = false;
                break;

            case 2:
                btnMedium.interactable = false;
                break;

            case 3:
                btnHigh.interactable = false;
                break;

            case 5:
                btnVeryHigh.interactable = false;
                break;
        }
    }

    public void Armas()
    {
        // Both shop buttons toggle the same window, so pressing either while it is open closes it.
        // windowNumber still switches to the pressed list.
        window.SetActive(!window.activeSelf);
        windowNumber = 0;

        if (window.activeSelf)
        {
            UpdateWindow();
        }
    }

    public void Construcoes()
    {
        window.SetActive(!window.activeSelf);
        windowNumber = 1;

        if (window.activeSelf)
        {
            UpdateWindow();
        }
    }

    public void BackToMenu()
    {
        window.SetActive(false);
        opcoesWindow.SetActive(false);
    }

    void UpdateWindow()
    {
        // GetComponentsInChildren includes the container itself, which is skipped. Destroy takes
        // effect at the end of the frame, and this array is collected before the new items are
        // added, so the new items are kept.
        var itens = windowItens.GetComponentsInChildren<Transform>();
        foreach(Transform t in itens)
        {
            if (t != windowItens.transform)
            {
                Destroy(t.gameObject);
            }
        }

        if (windowNumber == 0)
        {
            foreach (Inv.ArmasItem arma in Inv.Inventory.instance.armas)
            {
                GameObject item = Instantiate(armaUiPrefab, windowItens.transform);
                UpdateItemArma(item, arma);
            }
        }
        else if (windowNumber == 1)
        {
            foreach (Inv.ConstructionItem construction in Inv.Inventory.instance.construcoes)
            {
                Debug.Log("a");
                GameObject item = Instantiate(constructUiPrefab, windowItens.transform);
                UpdateItemConstrucao(item, construction);
            }
        }
        
    }

    void UpdateItemConstrucao(GameObject UiElement, Inv.ConstructionItem construction)
    {
        Debug.Log("b");
        StoreItem itemStore = UiElement.GetComponent<StoreItem>();

        Debug.Log("c");
        itemStore.nome.text = construction.construcao.nome.GetText();

        Debug.Log("d");
        itemStore.transform.name = construction.construcao.nome.GetText();

        Debug.Log("e");
        itemStore.imagem.sprite = construction.construcao.storeImage;

        Debug.Log("f");
        itemStore.descriptionText.text = construction.construcao.descricao.GetText();

        Debug.Log("g");
        // Constructions have no damage or fire-rate stats, so the parents of those labels are
        // hidden.
        itemStore.dmgText.transform.parent.gameObject.SetActive(false);

        Debug.Log("h");
        itemStore.fireRateText.transform.parent.gameObject.SetActive(false);

        // Status chooses the button: notPurchased shows the price and Buy, notEquiped shows Equip,
        // and any other status shows Unequip.
        if (construction.status == Inv.Inventory.ItemStatus.notPurchased)
        {
            itemStore.preco.text = construction.price.ToString();

            itemStore.precoTag.SetActive(true);

            itemStore.buttonText.text = buyText.GetText();
            // Clearing the runtime listeners first keeps a single action on the button.
            itemStore.button.onClick.RemoveAllListeners();
            itemStore.button.onClick.AddListener(() => { BuyItem(construction, UiElement);});

            // Buying is allowed when the price equals the coins: a price of 500 with 500 coins
            // leaves the button enabled.
            if (construction.price > Inv.Inventory.instance.coins)
            {
                itemStore.button.interactable = false;
            }
            else
            {
                itemStore.button.interactable = true;
            }

        }
        else if (construction.status == Inv.Inventory.ItemStatus.notEquiped)
        {
            itemStore.precoTag.SetActive(false);

            itemStore.buttonText.text = equipText.GetText();
            itemStore.button.interactable = true;
            itemStore.button.onClick.RemoveAllListeners();
            itemStore.button.onClick.AddListener(() => { EquipConstruction(construction); });
        }
        else
        {
            itemStore.precoTag.SetActive(false);

            itemStore.buttonText.text = unequipText.GetText();
            itemStore.button.interactable = true;
            itemStore.button.onClick.RemoveAllListeners();
            itemStore.button.onClick.AddListener(() => { UnequipItem(construction); });
        }
    }

    void UpdateItemArma(GameObject UiElement, Inv.ArmasItem arma)
    {
        StoreItem itemStore = UiElement.GetComponent<StoreItem>();
        itemStore.nome.text = arma.arma.nome.GetText();
        itemStore.transform.name = arma.arma.nome.GetText();
        itemStore.imagem.sprite = arma.arma.storeImage;

        itemStore.dmgText.text = dmgText.GetText();
        itemStore.fireRateText.text = fireRateText.GetText();

        itemStore.descriptionText.text = arma.arma.descricao.GetText();

        // Example: Damage 25 with 8 pellets is 200, which fills 200 / 500 = 0.4 of the damage bar,
        // and a fireRate of 250 fills 0.25. fillAmount is clamped to 0..1, so larger values show a
        // full bar.
        itemStore.dmg.fillAmount = (arma.arma.Damage * arma.arma.pellets) / dmgRateVirtuaMax;
        itemStore.fireRate.fillAmount = arma.arma.fireRate / fireRateVirtuaMax;

        if (arma.status == Inv.Inventory.ItemStatus.notPurchased)
        {
            itemStore.preco.text = arma.price.ToString();

            itemStore.precoTag.SetActive(true);

            itemStore.buttonText.text = buyText.GetText();
            itemStore.button.onClick.RemoveAllListeners();
            // The lambda captures this entry's item, so each button buys its own weapon.
            itemStore.button.onClick.AddListener(() => { BuyItem(arma, UiElement); });

            if(arma.price > Inv.Inventory.instance.coins)
            {
                itemStore.button.interactable = false;
            }
            else
            {
                itemStore.button.interactable = true;
            }

        }
        else if (arma.status == Inv.Inventory.ItemStatus.notEquiped)
        {
            itemStore.precoTag.SetActive(false);

            itemStore.buttonText.text = equipText.GetText();
            itemStore.button.interactable = true;
            itemStore.button.onClick.RemoveAllListeners();
            itemStore.button.onClick.AddListener(() => { EquipGun(arma); });
        }
        else
        {
            itemStore.precoTag.SetActive(false);

            itemStore.buttonText.text = unequipText.GetText();
            itemStore.button.interactable = true;
            itemStore.button.onClick.RemoveAllListeners();
            itemStore.button.onClick.AddListener(() => { UnequipItem(arma); });
        }
    }

    void BuyItem(Inv.Item item, GameObject UiElement)
    {
        // The whole list is rebuilt, so the bought item's button and every other item's
        // affordability reflect the new coin total.
        Inv.Inventory.instance.BuyItem(item);
        UpdateWindow();
    }

    void EquipGunSelect(int slot, Inv.ArmasItem arma)
    {
        // The picker is closed before equipping. Update3d then refreshes the previews because a
        // weapon slot changed.
        weaponSlotSelection.SetActive(false);
        Inv.Inventory.instance.EquipWeapon(slot, arma);
        UpdateWindow();
        Update3d();
    }

    void Update3d()
    {
        try
        {
            // Only the first child under the slot, together with its own children, is removed
            // before a new preview is added. If the slot reference throws, the empty catch skips
            // the removal.
            Transform[] children = gun3dSlot1.GetComponentsInChildren<Transform>();

            foreach (Transform child in children)
            {
                if (child != gun3dSlot1)
                {
                    Destroy(child.gameObject);
                    break;
                }
            }
        }
        catch { }

        try
        {
            Transform[] children = gun3dSlot2.GetComponentsInChildren<Transform>();

            foreach (Transform child in children)
            {
                if (child != gun3dSlot2)
                {
                    Destroy(child.gameObject);
                    break;
                }
            }
        }
        catch { }

        // A preview is spawned only when GetEquipedWeapon returns true for that slot.
        if (Inv.Inventory.instance.GetEquipedWeapon(1, out Inv.ArmasItem item1))
        {
            Instantiate(item1.arma.trdView, gun3dSlot1);
        }

        if (Inv.Inventory.instance.GetEquipedWeapon(2, out Inv.ArmasItem item2))
        {
            Instantiate(item2.arma.trdView, gun3dSlot2);
        }
    }

    void EquipConstructionSelect(int slot, Inv.ConstructionItem construction)
    {
        constructionSlotSelection.SetActive(false);
        Inv.Inventory.instance.EquipConstruction(slot, construction);
        UpdateWindow();
    }

    void EquipGun(Inv.ArmasItem arma)
    {
        weaponSlotSelection.SetActive(true);

        // Each slot image shows its current weapon, or is made fully transparent with alpha 0 when
        // no weapon is returned.
        if (Inv.Inventory.instance.GetEquipedWeapon(1, out Inv.ArmasItem item1))
        {
            selectedWeapon1.sprite = item1.arma.storeImage;
            selectedWeapon1.color = new Color(1, 1, 1, 1);
        }
        else
        {
            selectedWeapon1.color = new Color(1, 1, 1, 0);
        }

        if (Inv.Inventory.instance.GetEquipedWeapon(2, out Inv.ArmasItem item2))
        {
            selectedWeapon2.sprite = item2.arma.storeImage;
            selectedWeapon2.color = new Color(1, 1, 1, 1);
        }
        else
        {
            selectedWeapon2.color = new Color(1, 1, 1, 0);
        }

        // Old listeners are removed, so the slot buttons equip only the weapon chosen most
        // recently.
        selectWeapon1.onClick.RemoveAllListeners();
        selectWeapon2.onClick.RemoveAllListeners();
        selectWeapon1.onClick.AddListener(() => { EquipGunSelect(1, arma); });
        selectWeapon2.onClick.AddListener(() => { EquipGunSelect(2, arma); });
    }

    void EquipConstruction(Inv.ConstructionItem construction)
    {
        // Same flow as EquipGun, with three construction slots and no 3D preview refresh.
        constructionSlotSelection.SetActive(true);

        if (Inv.Inventory.instance.GetEquipedConsruction(1, out Inv.ConstructionItem item1))
        {
            selectedConstruction1.sprite = item1.construcao.storeImage;
            selectedConstruction1.color = new Color(1, 1, 1, 1);
        }
        else
        {
            selectedConstruction1.color = new Color(1, 1, 1, 0);
        }

        if (Inv.Inventory.instance.GetEquipedConsruction(2, out Inv.ConstructionItem item2))
        {
            selectedConstruction2.sprite = item2.construcao.storeImage;
            selectedConstruction2.color = new Color(1, 1, 1, 1);
        }
        else
        {
            selectedConstruction2.color = new Color(1, 1, 1, 0);
        }

        if (Inv.Inventory.instance.GetEquipedConsruction(3, out Inv.ConstructionItem item3))
        {
            selectedConstruction3.sprite = item3.construcao.storeImage;
            selectedConstruction3.color = new Color(1, 1, 1, 1);
        }
        else
        {
            selectedConstruction3.color = new Color(1, 1, 1, 0);
        }

        selectConstruction1.onClick.RemoveAllListeners();
        selectConstruction2.onClick.RemoveAllListeners();
        selectConstruction3.onClick.RemoveAllListeners();
        selectConstruction1.onClick.AddListener(() => { EquipConstructionSelect(1, construction); });
        selectConstruction2.onClick.AddListener(() => { EquipConstructionSelect(2, construction); });
        selectConstruction3.onClick.AddListener(() => { EquipConstructionSelect(3, construction); });
    }

    void UnequipItem(Inv.Item item)
    {
        // The previews are refreshed too, since the removed item may have been an equipped weapon.
        Inv.Inventory.instance.UnequipItem(item);
        UpdateWindow();
        Update3d();
    }

    public void buyRemoveAds()
    {
        // IAPManager handles the purchase; the menu only forwards the button press.
        IAPManager.instance.buyRemoveAds();
    }

    public void buy10kcoins()
    {
        IAPManager.instance.buy10kcoins();
    }

    public void buy25kcoins()
    {
        IAPManager.instance.buy25kcoins();
    }

    public void buy100kcoins()
    {
        IAPManager.instance.buy100kcoins();
    }
}
