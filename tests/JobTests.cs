/*
 * Drives the game through Engine and Program.Run with typed commands (load, wait, click, key,
 * down/drag/up, hit, enter), then checks scene indices, PlayerPrefs values, found objects and
 * component state. The constructor wipes PlayerPrefs, resets the static flags and counters on
 * AppController, InstantiatePens, EscapeScript and the OpenIAB sets, then boots the scenes. As a
 * result, each test starts at the first scene with nothing carried over. Because that state is
 * static and shared, the assembly attribute turns off parallel runs, so two tests cannot change
 * the same statics at once.
 */
using System;
using System.IO;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh and drives the example's scenes with typed commands.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, but statics keep the previous test's values, so
    /// they are reset here. Boot comes last so the scenes start from the reset values.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        AppController.IsgameOver = AppController.isDialogue = AppController.isGamePaused = false;
        AppController.isMusic = AppController.chartBoostMainMenu = true;
        AppController.gameWinCounter = 0;
        InstantiatePens.turnUpdater = 0;
        EscapeScript.MainMenu = 0;
        // Later tests fill owned to seed the store's inventory at startup and approved to let a
        // purchase click succeed; clearing both keeps one test's purchases out of the next.
        OpenIAB.owned.Clear();
        OpenIAB.approved.Clear();
        Engine.Boot(Program.Scenes);
    }

    /// <summary>
    /// Commands run in the given order, and "wait" advances game time, so the order decides what
    /// has happened by each assertion.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (var c in commands) Program.Run(c);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Find returns null for a missing object, so calling GetComponent on it throws rather than
    /// returning null.
    /// </summary>
    static T Get<T>(string name) where T : class => Find(name).GetComponent<T>();

    [Fact]
    public void ConsentIsAskedOnceThenSkipped()
    {
        // The game starts with a portrait 9:16 camera.
        Assert.Equal(9f / 16f, Camera.main.aspect);
        // Accept does nothing until the toggle is checked: the first toggle click makes Accept
        // clickable, and the second makes it unclickable again.
        Run("click Accept", "click Toggle");
        Assert.Equal(0, PlayerPrefs.GetInt("Accepted"));
        Assert.True(Get<Button>("Accept").interactable);
        Run("click Toggle");
        Assert.False(Get<Button>("Accept").interactable);
        // The scene changes between 0.9 and 1.1 seconds after accepting: it is still scene 0 at
        // 0.9 and scene 2 after 1.1.
        Run("click Toggle", "click Accept", "wait 0.9");
        Assert.Equal(0, Application.loadedLevel);
        Run("wait 0.2");
        Assert.Equal(2, Application.loadedLevel);
        // Rebooting keeps PlayerPrefs, so consent is remembered: no panel appears and scene 2
        // still follows after the same wait.
        Engine.Boot(Program.Scenes);
        Assert.Null(Find("ConsentPanel"));
        Run("wait 1.1");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void AspectRatioIsReducedByTheGreatestCommonDivisor()
    {
        // For 1200x1920 the gcd is 240, and 1200/240 = 5, 1920/240 = 8.
        Assert.Equal(new Vector2(5, 8), AspectRatio.GetAspectRatio(1200, 1920));
    }

    [Fact]
    public void SplashOpensTheMenuAndKeepsItsServices()
    {
        // The splash is still shown at 1.9 seconds, and the menu (scene 1) is loaded by 2.1 with
        // the splash renderer disabled.
        Run("load 2", "wait 1.9");
        Assert.True(Get<SpriteRenderer>("Splash").enabled);
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Get<SpriteRenderer>("Splash").enabled);
        Assert.All(new[] { "OpenIAB", "AdMob", "CrossPromotion" }, n => Assert.NotNull(Find(n)));
        // ModeSelection is scene 3 here, and loading it by name takes effect after a short wait.
        next.LoadNextScene("ModeSelection");
        Run("wait 0.1");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void BackInTheMenuTogglesTheQuitDialogAndAsksForRatingOnTheSecondStart()
    {
        Run("load 2", "wait 2.1", "key Escape");
        Assert.NotNull(Find("QuitDialog"));
        Run("key Escape");
        Assert.Null(Find("QuitDialog"));
        // With Rated set, a later menu start still gives the quit dialog.
        PlayerPrefs.SetInt("Rated", 1);
        Run("load 1", "key Escape");
        Assert.NotNull(Find("QuitDialog"));
        // With Rated at 0 and MainMenu already 1, back shows RateUs instead, resets MainMenu to 0
        // and does not quit.
        PlayerPrefs.SetInt("Rated", 0);
        EscapeScript.MainMenu = 1;
        Run("load 1", "key Escape");
        Assert.NotNull(Find("RateUs"));
        Assert.Equal(0, EscapeScript.MainMenu);
        Assert.False(Engine.quit);
    }

    [Fact]
    public void BackQuitsWithoutTheExitDialogOrOutsideTheMenu()
    {
        Run("load 2", "wait 2.1");
        var escape = Get<EscapeScript>("Menu");
        // Back quits at once when showExitDb is false, and also when isMainMenu is false even
        // though showExitDb is true.
        escape.showExitDb = false;
        Run("key Escape");
        Assert.True(Engine.quit);
        // Engine.quit is static, so it must be cleared before the second check can show anything.
        Engine.quit = false;
        escape.showExitDb = true;
        escape.isMainMenu = false;
        Run("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MenuShowsTheInterstitialUnlessAdsAreRemoved()
    {
        Run("load 2", "wait 2.1");
        Assert.True(CrossPromotion.cp.InterstitialShowing());
        // Escape first dismisses the interstitial that the menu opened.
        Run("key Escape");
        // RemoveAds, read when the menu loads, suppresses the interstitial.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Run("load 1", "wait 0.1");
        Assert.False(CrossPromotion.cp.InterstitialShowing());
    }

    [Fact]
    public void BackQuitsButNotWhileAnInterstitialIsUp()
    {
        // The menu's interstitial is still up in scene 3, so the first Escape only closes it and
        // only the second quits.
        Run("load 2", "wait 2.1", "load 3", "key Escape");
        Assert.False(Engine.quit);
        Run("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void StoreCreditsOnlyApprovedPurchases()
    {
        // Without approval, the click credits nothing.
        Run("load 2", "wait 2.1", "click Coins10000");
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        OpenIAB.approved.Add(InAppBtn.SKU_10000_COINS);
        // An approved coin pack adds 1000 to Coins, moves to scene 3 and leaves nothing in owned.
        Run("click Coins10000");
        Assert.Equal(1000, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(3, Application.loadedLevel);
        Assert.Empty(OpenIAB.owned);
        OpenIAB.approved.UnionWith(new[] { InAppBtn.SKU_BUY_PRO, InAppBtn.SKU_PREMIUM_PACK });
        // Pro and Premium set RemoveAds and ALL and hide the AdMob banner.
        Run("load 1", "click Pro", "click Premium");
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("ALL"));
        Assert.False(Get<GoogleMobileAdsDemoScript>("AdMob").bannerView.shown);
        OpenIAB.approved.Add(InAppBtn.SKU_BUY_PRO);
        Run("click Pro");
        Assert.Contains(InAppBtn.SKU_BUY_PRO, OpenIAB.approved);
    }

    [Fact]
    public void InventoryRestoresRemoveAdsAndConsumesCoinPacks()
    {
        // At startup an owned premium pack restores RemoveAds, while the coin pack is taken out of
        // owned and the premium pack stays.
        OpenIAB.owned.UnionWith(new[] { InAppBtn.SKU_PREMIUM_PACK, InAppBtn.SKU_50000_COINS });
        Run("load 2", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal(new[] { InAppBtn.SKU_PREMIUM_PACK }, OpenIAB.owned);
    }

    [Fact]
    public void DataStoresCreditsAndUnlocks()
    {
        // Coins sums both additions (100 + 50 = 150), but PurchasedAmount holds only the last
        // amount, 50; inApp stores the unlocked level.
        Data.CoinsAddition(100);
        Data.CoinsAddition(50);
        Data.LevelUnlockedInAPP(3);
        Assert.Equal(150, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(50, PlayerPrefs.GetInt("PurchasedAmount"));
        Assert.Equal(1, PlayerPrefs.GetInt("Purchased"));
        Assert.Equal(3, PlayerPrefs.GetInt("inApp"));
    }

    [Fact]
    public void DragShootsTheStriker()
    {
        // The drag from (500,500) draws one line segment. Releasing at (600,700) spawns the
        // striker at the press point with z -0.01 and a velocity of twice the pull: (600-500)*2 =
        // 200 and (700-500)*2 = 400. The line is then cleared, and the striker is gone after 1
        // second.
        Run("load 4", "down 500 500", "drag 560 620");
        var line = Find("Line").transform;
        Assert.Equal(1, line.childCount);
        Run("up 600 700");
        var striker = Find("Striker(Clone)");
        Assert.Equal(new Vector3(500, 500, -0.01f), striker.transform.position);
        Assert.Equal(new Vector2(200, 400), striker.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(0, line.childCount);
        Run("wait 1");
        Assert.Null(Find("Striker(Clone)"));
    }

    [Fact]
    public void NoStrokeOffTurnOrAfterGameOver()
    {
        Run("load 4", "wait 0.02");
        // Off turn, or once the game is over, a stroke spawns no striker.
        Get<DrawLine>("Line").isturn = false;
        Run("down 500 500", "up 600 700");
        Assert.Null(Find("Striker(Clone)"));
        Get<DrawLine>("Line").isturn = true;
        AppController.IsgameOver = true;
        Run("down 500 500", "up 600 700");
        Assert.Null(Find("Striker(Clone)"));
    }

    [Fact]
    public void TwoPlayersShootTheirOwnStrikersAndQuickHitsPassTheTurnOnce()
    {
        // In two-player scene 6, two hits within 0.7 seconds move turnUpdater only once, to 1, and
        // the next stroke spawns the second player's striker.
        Run("load 6", "down 500 500", "up 520 540", "down 500 500", "up 520 540");
        Run("hit Striker1(Clone) Player2", "hit Striker1(Clone) Player2", "wait 0.7");
        Assert.Equal(1, InstantiatePens.turnUpdater);
        Run("down 500 500", "up 520 540");
        Assert.NotNull(Find("Striker2(Clone)"));
    }

    [Fact]
    public void StrikerHitPassesTheTurnBackAndStopsThePen()
    {
        // A hit on the computer removes the striker and ComputerMark and takes the turn, which
        // returns 0.7 seconds later with turnUpdater back at 0. The pen is still moving at
        // (200,400) 1.9 seconds after the hit and has stopped by 2.0.
        Run("load 4", "down 500 500", "up 600 700", "hit Striker(Clone) Computer");
        var line = Get<DrawLine>("Line");
        var pen = Get<Rigidbody2D>("Computer");
        Assert.Null(Find("Striker(Clone)"));
        Assert.Null(Find("ComputerMark"));
        Assert.False(line.isturn);
        Run("wait 0.7");
        Assert.True(line.isturn);
        Assert.Equal(0, InstantiatePens.turnUpdater);
        Run("wait 1.2");
        Assert.Equal(new Vector2(200, 400), pen.velocity);
        Run("wait 0.1");
        Assert.Equal(new Vector2(0, 0), pen.velocity);
    }

    [Fact]
    public void PensCollidingGiveASparkAndASound()
    {
        // A pen-on-pen hit spawns both a spark and a hit sound.
        Run("load 4", "hit Player Computer");
        Assert.NotNull(Find("Spark(Clone)"));
        Assert.NotNull(Find("HitSound(Clone)"));
    }

    [Fact]
    public void PlayersPenFallingShowsTheLosePanel()
    {
        // The drop sound plays at once, and nothing shows at 0.9 seconds. By 1.0 the player's pen
        // is gone and the texts show the stored 70 coins and 3 wins.
        PlayerPrefs.SetInt("Coins", 70);
        PlayerPrefs.SetInt("Wins", 3);
        Run("load 4", "enter PlayerEdge Table");
        Assert.NotNull(Find("DropSound(Clone)"));
        Run("wait 0.9");
        Assert.Null(Find("LosePanel"));
        Run("wait 0.1");
        Assert.Null(Find("Player"));
        Assert.Equal("Coins : 70", Get<Text>("Coins").text);
        Assert.Equal(" = 3", Get<Text>("Wins").text);
    }

    [Fact]
    public void ComputersPenAndLevelSixShowNoPanel()
    {
        // Losing the computer's pen in scene 4, or Player1's pen in scene 6, removes that pen and
        // shows no LosePanel.
        Run("load 4", "enter ComputerEdge Table", "wait 1");
        Assert.Null(Find("Computer"));
        Assert.Null(Find("LosePanel"));
        Run("load 6", "enter Player1Edge Table", "wait 1");
        Assert.Null(Find("Player1"));
        Assert.Null(Find("LosePanel"));
    }

    [Fact]
    public void PauseResumeAndSound()
    {
        // Time stops only after about a second; Resume closes the panel and restores time scale 1,
        // and Escape reopens the panel.
        Run("load 4", "click PauseButton", "wait 0.9");
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Run("click ResumeButton");
        Assert.Null(Find("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        Run("key Escape");
        Assert.NotNull(Find("PausePanel"));
        // The sound button stops the music and switches to the "Pause" sprite. While muted, a shot
        // plays no sound, and a second click restarts the music.
        Run("key Escape", "click SoundButton");
        Assert.False(Get<AudioSource>("MusicObj").isPlaying);
        Assert.Equal("Pause", Get<Image>("SoundButton").sprite.name);
        Run("down 500 500", "up 520 540");
        Assert.False(Get<AudioSource>("Line").isPlaying);
        Run("click SoundButton");
        Assert.True(Get<AudioSource>("MusicObj").isPlaying);
    }

    [Fact]
    public void RestartGivesAPlayableGameAndHomeOpensTheMenu()
    {
        // After a loss, Restart gives a game that accepts strokes, and Home returns to scene 1.
        Run("load 4", "enter PlayerEdge Table", "wait 1", "click RestartButton", "down 500 500", "up 520 540");
        Assert.NotNull(Find("Striker(Clone)"));
        Run("click HomeButton");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void AddonsPanelOnlyWhenTheTimerRunsOutInARunningGame()
    {
        // The addons panel appears at 30 seconds in a running game, but not when the game in scene
        // 5 has already ended.
        Run("load 4", "wait 29.9");
        Assert.Null(Find("AddonsPanel"));
        Run("wait 0.2");
        Assert.NotNull(Find("AddonsPanel"));
        Run("load 5", "enter PlayerEdge Table", "wait 30.1");
        Assert.Null(Find("AddonsPanel"));
    }

    [Fact]
    public void EveryThirdGameOverShowsTheInterstitialAndRateUs()
    {
        // Console output is captured to check for the rate-us message.
        var log = new StringWriter();
        Console.SetOut(log);
        Run("load 2", "wait 2.1", "key Escape", "load 4");
        // Each loop is one loss. The third loss brings the interstitial and the rate-us message
        // and wraps gameWinCounter back to 0.
        for (int i = 0; i < 3; i++)
        {
            Assert.False(CrossPromotion.cp.InterstitialShowing());
            Run("click RestartButton", "enter PlayerEdge Table", "wait 1");
        }
        Assert.True(CrossPromotion.cp.InterstitialShowing());
        Assert.Contains("rate us shown", log.ToString());
        Assert.Equal(0, AppController.gameWinCounter);
        PlayerPrefs.SetInt("RemoveAds", 1);
        Run("key Escape");
        // With RemoveAds set, three more losses show no interstitial, but the counter still wraps
        // to 0.
        for (int i = 0; i < 3; i++) Run("click RestartButton", "enter PlayerEdge Table", "wait 1");
        Assert.False(CrossPromotion.cp.InterstitialShowing());
        Assert.Equal(0, AppController.gameWinCounter);
    }

    [Fact]
    public void TouchAndScreenHelpers()
    {
        Run("load 4");
        var pen = Get<Collider2D>("Computer");
        // A single touch beginning at (540,1400) counts as a click on the Computer pen but not on
        // the Table, although the point check finds the Table's collider there; isClickedUp_2D is
        // false for this touch.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(540, 1400) } };
        Assert.True(UtilityAds.isClicked_2D(pen));
        Assert.False(UtilityAds.isClickedUp_2D(pen));
        Assert.False(UtilityAds.isClicked_2D(Get<Collider2D>("Table")));
        Assert.True(UtilityAds.is2dColliderFound_underWorldPositionVector2D(new Vector2(540, 1400), Get<Collider2D>("Table")));
        // With two touches, the same touch no longer counts as a click.
        Input.touches = new[] { Input.touches[0], Input.touches[0] };
        Assert.False(UtilityAds.isClicked_2D(pen));
        // The landscape setting gives a 16:9 camera, and portrait returns it to 9:16.
        UtilityAds.MobileSettings(UtilityAds.landscape);
        Assert.Equal(16f / 9f, Camera.main.aspect);
        UtilityAds.MobileSettings(UtilityAds.potrait);
        Assert.Equal(9f / 16f, Camera.main.aspect);
    }
}
