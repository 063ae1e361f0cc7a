/*
 * Tests drive the Menu scene through a Game host, mostly by the names of UI objects given to
 * "click", by "call" on methods and by "wait" for time, then check the "ui" text dump, the log or
 * the shared singletons. Each test builds a fresh Game first and only then writes to
 * Inventory.instance, so the values it sets land on the inventory that the new scene reads. A
 * leading "wait 0.1" lets the scene start before the first click or read. The same save folder
 * carries progress from one Game to the next, and a payment switch on UnityPurchasing decides
 * whether purchases succeed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;
using Inv;
using static Inv.Inventory.ItemStatus;

/// <summary>The menu, driven through the host's commands on the Menu scene.</summary>
public class MenuTests
{
    /// <summary>
    /// Read through the static instance on every use, so a test always sees the inventory of the
    /// Game built most recently.
    /// </summary>
    static Inventory Inv { get { return Inventory.instance; } }
    /// <summary>
    /// Looked up again on every access, so after a scene reload it finds the MenuUi of the current
    /// scene.
    /// </summary>
    static MenuUi Menu { get { return Game.Find<MenuUi>(); } }
    /// <summary>
    /// Gives the name of the first child, which is the gun model placed in the slot, or null when
    /// the slot is empty.
    /// </summary>
    static string Child(Transform slot) { return slot.childCount > 0 ? slot.GetChild(0).name : null; }

    [Fact]
    public void MainMenuShowsCoinsAndEquippedGuns()
    {
        var g = new Game("Menu");
        Inv.coins = 1234;
        string ui = g.Run("wait 0.1", "ui");
        Assert.Contains("Canvas/coins: \"1234\"", ui);
        Assert.Equal("Pistola 3D(Clone)", Child(Menu.gun3dSlot1));
        Assert.Equal("Escopeta 3D(Clone)", Child(Menu.gun3dSlot2));
    }

    [Fact]
    public void MatchSetupStartsTheChosenLevelAndDelay()
    {
        var g = new Game("Menu");
        // Unlocking index 1 makes Fase 2 selectable, so levelSelectorPlus can move past Fase 1.
        Inv.levelUnlocked = 1;
        string ui = g.Run("wait 0.1", "click Jogar", "click levelSelectorPlus", "click HordeDelaySelectorMinus", "ui");
        Assert.Contains("levelSelectionText: \"Fase 2\"", ui);
        Assert.Contains("HordeDelayNumberText: \"9\"", ui);
        Assert.Contains("jogarButtonText: \"Confirmar\"", ui);
        // Once the setup window is open, the same Jogar button confirms the choice, and the
        // 5-second wait covers the scene load.
        g.Run("click Jogar", "wait 5");
        Assert.Equal("Teste", Engine.sceneName);
        // The selected level is zero-based (1 means Fase 2), while the match's levelStart is
        // one-based (2).
        Assert.Equal(1, SceneLoader.instance.selectedLevel);
        Assert.Equal(9, SceneLoader.instance.selectedDelay);
        Assert.Equal(2, MatchController.instance.levelStart);
        Assert.Equal(9, MatchController.instance.preparationTime);
    }

    [Fact]
    public void MatchSetupKeepsLockedLevelsAndTheDelayInBounds()
    {
        var g = new Game("Menu");
        // A fresh Game has only Fase 1 unlocked here, so Fase 2 shows as locked.
        g.Run("wait 0.1", "click Jogar", "click levelSelectorPlus");
        Assert.Equal(Color.gray, Menu.levelSelectionText.color);
        Assert.True(Menu.levelLockedText.activeSelf);
        Assert.False(Menu.levelSelectorPlus.interactable);
        Assert.Contains("Jogar is not interactable", g.Run("click Jogar"));
        // Calling the method directly skips the disabled button, and Jogar still refuses, logs the
        // refusal and stays on Menu.
        g.Run("call MenuUi.Jogar", "wait 1");
        Assert.Contains("Level bloqueado!", g.log);
        Assert.Equal("Menu", Engine.sceneName);

        g.Run("click levelSelectorMinus");
        Assert.True(Menu.botaoJogar.interactable);
        Assert.False(Menu.levelLockedText.activeSelf);
        // The delay starts at 10, so nine clicks take it down to 1, the lowest value.
        for (int i = 0; i < 9; i++) g.Run("click HordeDelaySelectorMinus");
        Assert.Contains("is not interactable", g.Run("click HordeDelaySelectorMinus"));
        // Even a direct call cannot take the delay below 1, so the bound is kept in the method as
        // well as by the button.
        g.Run("call MenuUi.HordeDelayMinus");
        Assert.Equal(1, Menu.selectedDelay);
        Assert.Equal("1", Menu.HordeDelayNumberText.text);
        g.Run("click HordeDelaySelectorPlus");
        Assert.True(Menu.HordeDelaySelectorMinus.interactable);

        // Back from Fase 2 and a delay of 1, and in again: the choices and their buttons start over.
        g.Run("click HordeDelaySelectorMinus", "click levelSelectorPlus", "click VoltarDaMatchConfigs");
        Assert.False(Menu.matchConfigWindow.activeSelf);
        Assert.Equal("Jogar", Menu.jogarButtonText.text);
        g.Run("click Jogar");
        Assert.Equal(10, Menu.selectedDelay);
        Assert.Equal("Fase 1", Menu.levelSelectionText.text);
        Assert.False(Menu.levelSelectorMinus.interactable);
        Assert.True(Menu.HordeDelaySelectorMinus.interactable);
        Assert.Contains("levelSelectionText: \"Fase 2\"", g.Run("click levelSelectorPlus", "ui"));
    }

    [Fact]
    public void OptionsSetQualityAndVolumes()
    {
        var g = new Game("Menu");
        // VeryLow maps to quality level 0 and VeryHigh to level 5, and the button for the current
        // level is disabled.
        g.Run("wait 0.1", "click Opcoes", "click VeryLow");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Menu.btnVeryLow.interactable);
        Assert.Contains("VeryLow is not interactable", g.Run("click VeryLow"));
        g.Run("click VeryHigh");
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.False(Menu.btnVeryHigh.interactable);
        Assert.True(Menu.btnVeryLow.interactable);

        g.Run("call MenuUi.MusicaVolume 0.5", "call MenuUi.EffectsVolume 0", "click BackToMenu");
        Assert.False(Menu.opcoesWindow.activeSelf);
        Menu.mixer.GetFloat("music", out float music);
        Menu.mixer.GetFloat("effects", out float effects);
        // The expected values equal 20·log10 of the slider value: 0.5 gives about -6.02 dB, and an
        // effects slider of 0.0001 gives -80 dB.
        Assert.Equal(-6.02f, music, 2);
        Assert.Equal(-80f, effects);
        g.Run("click Opcoes");
        Assert.Equal(0.5f, Menu.sliderMusica.value, 3);
        // Setting the effects volume to 0 leaves the slider at its floor of 0.0001 rather than 0.
        Assert.Equal(0.0001f, Menu.sliderEfeitos.value, 5);
    }

    [Fact]
    public void ShopBuysAndEquipsAWeapon()
    {
        var g = new Game("Menu");
        Inv.coins = 1500;
        string ui = g.Run("wait 0.1", "click Armas", "ui");
        Assert.Contains("Escopeta/dmgBar/dmg: fill 0.32", ui);
        Assert.Contains("Fuzil/precoTag/preco: \"1500\"", ui);
        // Two clicks in a row: the second lands on the rebuilt row, which now equips.
        g.Run("click Fuzil/button", "click Fuzil/button");
        // The price of 1500 uses up all 1500 coins.
        Assert.Equal(0, Inv.coins);
        // After purchase the weapon is owned but not yet placed in a slot.
        Assert.Equal(notEquiped, Inv.armas[2].status);
        Assert.True(Menu.weaponSlotSelection.activeSelf);
        g.Run("click selectWeapon1", "wait 0.1");
        Assert.False(Menu.weaponSlotSelection.activeSelf);
        Assert.Equal((equiped, 1), (Inv.armas[2].status, Inv.armas[2].equipedSlot));
        Assert.Equal("Fuzil 3D(Clone)", Child(Menu.gun3dSlot1));
    }

    [Fact]
    public void ShopBuysOnlyWhenCoinsCoverAndEquipReplacesTheSlotHolder()
    {
        var g = new Game("Menu");
        Inv.coins = 1999;
        g.Run("wait 0.1", "click Construcoes", "wait 0.1");
        // With 1999 coins the Torreta button is disabled, so clicking it changes neither the coins
        // nor the status.
        Assert.Contains("Torreta/button is not interactable", g.Run("click Torreta/button"));
        Assert.Equal(1999, Inv.coins);
        Assert.Equal(notPurchased, Inv.construcoes[3].status);

        g.Run("click Mina/button", "wait 0.1");
        // The first click only buys: the item is owned and slot 0 means it has no slot.
        Assert.Equal((notEquiped, 0), (Inv.construcoes[2].status, Inv.construcoes[2].equipedSlot));
        g.Run("click Mina/button");
        Assert.True(Menu.constructionSlotSelection.activeSelf);
        g.Run("click selectConstruction1", "wait 0.1");
        Assert.Equal((equiped, 1), (Inv.construcoes[2].status, Inv.construcoes[2].equipedSlot));
        // Equipping into slot 1 pushes out the item that held it, which goes back to notEquiped
        // with slot 0.
        Assert.Equal((notEquiped, 0), (Inv.construcoes[0].status, Inv.construcoes[0].equipedSlot));
        // The displaced item's row now offers to equip it again.
        Assert.Contains("Arame farpado/button/buttonText: \"Equipar\"", g.Run("ui"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        var first = new Game("Menu");
        Inv.coins = 777;
        Inv.levelUnlocked = 1;
        Inv.showAds = false;
        // The click on the equipped Pistola unequips it, and the second Game reads that change
        // from the save.
        first.Run("wait 0.1", "click Armas", "click Pistola/button");

        // Passing the first Game's save folder makes this Game load the save the first one wrote.
        var g = new Game("Menu", first.saveFolder);
        Assert.Contains("Canvas/coins: \"777\"", g.Run("wait 0.1", "ui"));
        Assert.Equal(1, Inv.levelUnlocked);
        Assert.False(Inv.showAds);
        Assert.Equal((notEquiped, 0), (Inv.armas[0].status, Inv.armas[0].equipedSlot));
        Assert.Equal((equiped, 2), (Inv.armas[1].status, Inv.armas[1].equipedSlot));
        Assert.Null(Child(Menu.gun3dSlot1));
    }

    [Fact]
    public void AnUnreadableSaveGivesAFreshInventory()
    {
        // A unique temporary folder keeps this corrupt save away from every other test.
        string folder = Path.Combine(Path.GetTempPath(), "zombie-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, "saveGame.zombieinvaders"), new byte[] { 0, 1, 2, 0xFF, 7, 7, 7 });
        var errors = new StringWriter();
        TextWriter stderr = Console.Error;
        // Standard error is captured to check that loading the bad save writes nothing to it, and
        // it is restored even if the Game throws.
        Console.SetError(errors);
        try
        {
            var g = new Game("Menu", folder);
            g.Run("wait 0.1");
        }
        finally { Console.SetError(stderr); }
        Assert.Equal("", errors.ToString());
        // The unreadable file is not held open.
        string save = Path.Combine(folder, "saveGame.zombieinvaders");
        // Lists the targets of this process's open file descriptors through Linux's /proc/self/fd,
        // and the save path must not be among them.
        Assert.DoesNotContain(save, new DirectoryInfo("/proc/self/fd").GetFileSystemInfos().Select(fd => fd.LinkTarget));
        // The inventory holds defaults: no coins, ads on, the first weapon in slot 1 and the third
        // not bought.
        Assert.Equal(0, Inv.coins);
        Assert.True(Inv.showAds);
        Assert.Equal((equiped, 1), (Inv.armas[0].status, Inv.armas[0].equipedSlot));
        Assert.Equal(notPurchased, Inv.armas[2].status);
    }

    [Fact]
    public void TheStoreAnswersUnpaid()
    {
        var g = new Game("Menu");
        // With test payment off, both purchases and the restore fail, and the inventory stays as
        // it was.
        g.Run("wait 0.1", "click buy10kcoins", "click buyRemoveAds", "call IAPManager.RestorePurchases", "wait 0.1");
        Assert.Contains(g.log, l => l.StartsWith("OnPurchaseFailed: FAIL. Product: 'coin_10'"));
        Assert.Contains(g.log, l => l.StartsWith("OnPurchaseFailed: FAIL. Product: 'remove_Ads'"));
        Assert.Contains(g.log, l => l.StartsWith("RestorePurchases FAIL"));
        Assert.Equal(0, Inv.coins);
        Assert.True(Inv.showAds);
    }

    [Fact]
    public void APaidPurchaseAddsCoinsOrRemovesAdsAndIsSaved()
    {
        var g = new Game("Menu");
        // Switches the test store to accept payments, so both buttons complete their purchase.
        UnityPurchasing.SetTestPayment(true);
        Assert.Contains("Canvas/coins: \"10000\"", g.Run("wait 0.1", "click buy10kcoins", "click buyRemoveAds", "wait 0.1", "ui"));
        Assert.False(Inv.showAds);
        // Reads the save file straight from SaveSystem, which shows the purchase was written to
        // disk and not only kept in memory.
        SaveData saved = SaveSystem.LoadGame();
        Assert.Equal(10000, saved.coins);
        Assert.False(saved.showAds);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        var g = new Game("Menu");
        g.Run("wait 0.1");
        // Execute returns false once the quit command runs, which ends the host's command loop.
        Assert.False(g.host.Execute("click QuitGame"));
        Assert.Contains("QUIT", g.log);
    }

    [Fact]
    public void LoadingScreenShowsASlideAndTheBannerWhileLoading()
    {
        var g = new Game("Menu");
        // The true argument sends the load through the Loading scene, which shows the banner and a
        // slide.
        g.Run("wait 0.1", "call SceneLoader.LoadScene Teste true", "wait 1");
        Assert.Equal("Loading", Engine.sceneName);
        Assert.True(Advertisement.Banner.isShowing);
        LoadingSlide slide = Game.Find<LoadingSlide>();
        // The slide shown must be one of the slide's own images.
        Assert.Contains(slide.background.sprite, slide.imagens);
        g.Run("wait 4");
        Assert.Equal("Teste", Engine.sceneName);
        Assert.False(Advertisement.Banner.isShowing);
        SceneLoader.instance.LoadScene(0); // by build index: the menu
        g.Run("wait 0.1");
        Assert.Equal("Menu", Engine.sceneName);
    }
}
