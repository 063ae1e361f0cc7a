using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The main menu: loader, ads, store, the saved inventory and MenuUi with its windows.</summary>
    static void Menu()
    {
        Obj("SceneLoader").AddComponent<SceneLoader>().loadScreenName = "Loading";
        Obj("AdManager").AddComponent<AdManager>();
        Obj("IAPManager").AddComponent<IAPManager>();
        Inventory();

        GameObject canvas = Ui("Canvas");
        Transform c = canvas.transform;
        MenuUi m = canvas.AddComponent<MenuUi>();
        m.mixer = new AudioMixer("music", "effects");
        m.buyText = Lang("Comprar");
        m.equipText = Lang("Equipar");
        m.unequipText = Lang("Desequipar");
        m.dmgText = Lang("Dano");
        m.fireRateText = Lang("Cadência");
        m.jogarTexto = Lang("Jogar");
        m.confirmarTexto = Lang("Confirmar");
        m.levelTexts = new[] { Lang("Fase 1"), Lang("Fase 2") };
        m.armaUiPrefab = StoreRow("armaUi");
        m.constructUiPrefab = StoreRow("constructUi");
        m.coins = Label("coins", c);
        m.gun3dSlot1 = Obj("gun3dSlot1").transform;
        m.gun3dSlot2 = Obj("gun3dSlot2").transform;

        // Main menu. Jogar is also the match setup's confirm button.
        m.botaoJogar = Btn("Jogar", c, m.Jogar);
        m.jogarButtonText = Label("jogarButtonText", m.botaoJogar.transform, "Jogar");
        Btn("Armas", c, m.Armas);
        Btn("Construcoes", c, m.Construcoes);
        Btn("Opcoes", c, m.Opcoes);
        Btn("QuitGame", c, m.QuitGame);
        Btn("buyRemoveAds", c, m.buyRemoveAds);
        Btn("buy10kcoins", c, m.buy10kcoins);
        Btn("buy25kcoins", c, m.buy25kcoins);
        Btn("buy100kcoins", c, m.buy100kcoins);

        // Match setup; MenuUi.Start wires the level and delay buttons.
        m.matchConfigWindow = Ui("matchConfigWindow", c, false);
        Transform s = m.matchConfigWindow.transform;
        m.levelSelectionText = Label("levelSelectionText", s, "Fase 1");
        m.levelSelectorMinus = Btn("levelSelectorMinus", s);
        m.levelSelectorMinus.interactable = false;
        m.levelSelectorPlus = Btn("levelSelectorPlus", s);
        m.levelLockedText = Label("levelLockedText", s, "Fase bloqueada").gameObject;
        m.levelLockedText.SetActive(false);
        m.HordeDelayNumberText = Label("HordeDelayNumberText", s, "10");
        m.HordeDelaySelectorMinus = Btn("HordeDelaySelectorMinus", s);
        m.HordeDelaySelectorPlus = Btn("HordeDelaySelectorPlus", s);
        Btn("VoltarDaMatchConfigs", s, m.VoltarDaMatchConfigs);

        // Shop window and the slot choices for equipping.
        m.window = Ui("window", c, false);
        m.windowItens = Ui("windowItens", m.window.transform);
        Btn("BackToMenu", m.window.transform, m.BackToMenu);
        m.weaponSlotSelection = Ui("weaponSlotSelection", c, false);
        Transform w = m.weaponSlotSelection.transform;
        m.selectWeapon1 = Btn("selectWeapon1", w);
        m.selectedWeapon1 = Img("selectedWeapon1", m.selectWeapon1.transform);
        m.selectWeapon2 = Btn("selectWeapon2", w);
        m.selectedWeapon2 = Img("selectedWeapon2", m.selectWeapon2.transform);
        m.constructionSlotSelection = Ui("constructionSlotSelection", c, false);
        Transform k = m.constructionSlotSelection.transform;
        m.selectConstruction1 = Btn("selectConstruction1", k);
        m.selectedConstruction1 = Img("selectedConstruction1", m.selectConstruction1.transform);
        m.selectConstruction2 = Btn("selectConstruction2", k);
        m.selectedConstruction2 = Img("selectedConstruction2", m.selectConstruction2.transform);
        m.selectConstruction3 = Btn("selectConstruction3", k);
        m.selectedConstruction3 = Img("selectedConstruction3", m.selectConstruction3.transform);

        // Options.
        m.opcoesWindow = Ui("opcoesWindow", c, false);
        Transform o = m.opcoesWindow.transform;
        m.btnVeryLow = Btn("VeryLow", o, m.VeryLow);
        m.btnLow = Btn("Low", o, m.Low);
        m.btnMedium = Btn("Medium", o, m.Medium);
        m.btnHigh = Btn("High", o, m.High);
        m.btnVeryHigh = Btn("VeryHigh", o, m.VeryHigh);
        m.sliderMusica = Ui("sliderMusica", o).AddComponent<Slider>();
        m.sliderEfeitos = Ui("sliderEfeitos", o).AddComponent<Slider>();
        Btn("BackToMenu", o, m.BackToMenu);
    }

    /// <summary>A store row; MenuUi names each copy after its item. The stat bars sit under their own parents.</summary>
    static GameObject StoreRow(string name)
    {
        return Prefab(name, go =>
        {
            Transform t = go.transform;
            StoreItem s = go.AddComponent<StoreItem>();
            s.nome = Label("nome", t);
            s.imagem = Img("imagem", t);
            s.precoTag = Ui("precoTag", t);
            s.preco = Label("preco", s.precoTag.transform);
            s.button = Btn("button", t);
            s.buttonText = Label("buttonText", s.button.transform);
            Transform dmgBar = Ui("dmgBar", t).transform;
            s.dmg = Img("dmg", dmgBar);
            s.dmgText = Label("dmgText", dmgBar);
            Transform fireRateBar = Ui("fireRateBar", t).transform;
            s.fireRate = Img("fireRate", fireRateBar);
            s.fireRateText = Label("fireRateText", fireRateBar);
            s.descriptionText = Label("descriptionText", t);
        });
    }

    /// <summary>The loading screen: a random slide on the background.</summary>
    static void Loading()
    {
        LoadingSlide slide = Ui("LoadingSlide").AddComponent<LoadingSlide>();
        slide.background = Img("background", slide.transform);
        slide.imagens = new[] { Blank(), Blank(), Blank() };
    }
}
