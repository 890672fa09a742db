/*
 * Xunit tests drive the menu scene through the Play helpers. Each test starts with New and a list
 * of text commands, and Run adds more. The commands set prefs, run frames or seconds, click a
 * method on a script or on one of its objects, and hold keys or axes. Find<T>() gives the scene's
 * script of that type, and the assertions read active states, UI texts and saved PlayerPrefs.
 * State carries between steps through PlayerPrefs and through static fields such as
 * MainMenu.characterNumber.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void Job10_MenuStartsWithTheSavedChoicesAndPlays()
    {
        // Slot picks are zero-based: characterNumber 2 makes only the third character active and
        // boatNumber 1 only the second boat. maxScore 42 comes back padded to five digits, 00042.
        New("pref BV 1", "pref characterNumber 2", "pref boatNumber 1", "pref totalCoins 40", "pref totalShields 3",
            "pref lifeJackets 4", "pref maxScore 42", "frames 1");
        var menu = Find<MainMenu>();
        Assert.Equal(new[] { false, false, true }, menu.character.Select(c => c.activeSelf));
        Assert.Equal(new[] { false, true, false }, menu.boat.Select(c => c.activeSelf));
        Assert.Equal("40", menu.currentCoinsText.text);
        Assert.Equal("3", menu.currentShieldsText.text);
        Assert.Equal("4", menu.currentLifeJacketText.text);
        Assert.Equal("00042", menu.scoreTextMainMenu.text);
        Assert.False(menu.retryPanel.activeSelf);
        Assert.True(menu.lV_MenuCamera.enabled);
        // After Play the menu objects give way to gameplay, and the gameplay side shows the same
        // saved character and boat slots.
        Run("click MainMenu.Play", "frames 1");
        Assert.False(menu.mainMenu.activeSelf);
        Assert.True(menu.gamePlay.activeSelf);
        Assert.True(Find<EnviornmentMovement>().character[2].activeSelf);
        Assert.True(Find<EnviornmentMovement>().boat[1].activeSelf);
    }

    [Fact]
    public void Job10_AfterARunTheRetryPanelCountsUpAndSavesANewBest()
    {
        // A saved retry flag sends the first frame to the retry panel, and the flag is cleared to
        // 0. The run's 250 beats the saved best of 100, so maxScore becomes 250 and the new-best
        // panel shows that run's character.
        New("pref BV 1", "pref retry 1", "pref currentScore 250", "pref gamePlayCoins 1200", "pref maxScore 100",
            "pref characterNumber 1", "frames 1");
        var menu = Find<MainMenu>();
        Assert.True(menu.retryPanel.activeSelf);
        Assert.True(Find<GameManager>().endMenu.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("retry"));
        Assert.Equal(250, PlayerPrefs.GetInt("maxScore"));
        Assert.True(menu.maxScorePanel.activeSelf);
        Assert.Equal("250", menu.highestScoreText.text);
        Assert.Equal(new[] { false, true, false }, menu.maxScoreCharacter.Select(c => c.activeSelf));
        // After the first frame each count-up shows only its first step, 30 for the score and 15
        // for the coins, not the totals.
        Assert.Equal("30", menu.gameplayScoreText.text);
        Assert.Equal("15", menu.gamePlayCoinsText.text);
        // Nine frames in all at 30 each give 270, past the total; the following frame is expected
        // to settle the text on 250.
        Run("frames 8");
        Assert.Equal("270", menu.gameplayScoreText.text);
        Run("frames 1");
        Assert.Equal("250", menu.gameplayScoreText.text);
        // By the ninetieth frame the coin count-up is expected to have reached its total of 1200.
        Run("frames 80");
        Assert.Equal("1200", menu.gamePlayCoinsText.text);
        Run("click MainMenu.OffHighestScore");
        Assert.False(menu.maxScorePanel.activeSelf);
    }

    /// <summary>
    /// Each row gives a total and the expected first step for the score and for the coins, and
    /// larger totals take larger steps: a score of 25000 starts at 10000, and 16000 coins start at
    /// 1000. maxScore 99999 stays above every row's score, so no row counts as a new best.
    /// </summary>
    [Theory]
    [InlineData(50, 10, 300, 10)]
    [InlineData(4000, 70, 9000, 100)]
    [InlineData(25000, 10000, 16000, 1000)]
    public void CountUpStepsFollowTheTotal(int score, int scoreStep, int coins, int coinStep)
    {
        New("pref retry 1", "pref currentScore " + score, "pref gamePlayCoins " + coins, "pref maxScore 99999", "frames 1");
        Assert.Equal(scoreStep.ToString(), Find<MainMenu>().gameplayScoreText.text);
        Assert.Equal(coinStep.ToString(), Find<MainMenu>().gamePlayCoinsText.text);
    }

    /// <summary>
    /// gamePlayNo counts finished runs and goes up by one at each retry. The rate-us panel is
    /// expected when the count before it is 0, 10 or 100, that is on the first, eleventh and
    /// hundred-first end, and not when it is 1.
    /// </summary>
    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    [InlineData(10, true)]
    [InlineData(100, true)]
    public void RateUsOnTheFirstEleventhAndHundredFirstEnd(int played, bool shown)
    {
        New("pref retry 1", "pref gamePlayNo " + played, "frames 1");
        Assert.Equal(shown, Find<MainMenu>().rateUsPanel.activeSelf);
        Assert.Equal(played + 1, PlayerPrefs.GetInt("gamePlayNo"));
    }

    [Fact]
    public void BackFromCharacterAndBoatPanelsDropsAnUnsavedPreview()
    {
        // onNext previews the next character by writing the static MainMenu.characterNumber, not
        // the pref. Back is expected to restore slot 0 and show it, then return from the Me panel
        // to the main buttons with the menu camera on.
        New("pref BV 1", "frames 1", "click MainMenu.Me", "frames 1", "click MultiCarouselsController.onNext");
        Assert.Equal(1, MainMenu.characterNumber);
        Run("click MainMenu.back");
        var menu = Find<MainMenu>();
        Assert.Equal(0, MainMenu.characterNumber);
        Assert.True(menu.character[0].activeSelf && !menu.character[1].activeSelf);
        Assert.False(menu.mePanal.activeSelf);
        Assert.True(menu.mainMenuButtons.activeSelf);
        Assert.True(menu.lV_MenuCamera.enabled);
        // The same holds for boats: the preview gives boatNumber 2 here, and back restores 0 and
        // closes both the boat panel and the Me panel.
        Run("click MainMenu.Me", "click MainMenu.BoatSelection", "click MultiCarouselsController.onNext");
        Assert.Equal(2, MainMenu.boatNumber);
        Run("click MainMenu.back");
        Assert.Equal(0, MainMenu.boatNumber);
        Assert.False(menu.boatSelectionPanel.activeSelf);
        Assert.False(menu.mePanal.activeSelf);
    }

    [Fact]
    public void BackFromTheShopAndOtherPanels()
    {
        // Opening the shop shows its power-ups page and hides the character pack. Time.timeScale
        // is set to 0 before back to show that back puts it to 1 again.
        New("pref BV 1", "frames 1", "click MainMenu.ShopButton");
        var menu = Find<MainMenu>();
        Assert.True(menu.shopPanel.activeSelf && menu.powerUpsMenu.activeSelf);
        Assert.False(menu.characterPack.gameObject.activeSelf);
        Time.timeScale = 0;
        Run("click MainMenu.back");
        Assert.False(menu.shopPanel.activeSelf);
        Assert.True(menu.characterPack.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // The power-ups page is turned off first. Back, pressed while the share panel is open,
        // then leaves the share panel up and the main stats hidden.
        Run("click MainMenu.powerUpsMenu.SetActive false", "click MainMenu.ShareOption", "click MainMenu.back");
        Assert.True(menu.sharePanel.activeSelf);
        Assert.False(menu.mainMenuStats.activeSelf);
    }

    [Fact]
    public void SelectSavesThePreviewedCharacterAndBoat()
    {
        // Select writes the previewed slot to the pref and shows the selected mark.
        New("pref BV 1", "frames 1", "click MainMenu.Me", "frames 1", "click MultiCarouselsController.onNext", "click MainMenu.Select");
        Assert.Equal(1, PlayerPrefs.GetInt("characterNumber"));
        Assert.True(Find<MainMenu>().selectedButton.activeSelf);
        // SecondPosition jumps the carousel to slot 2. After Select the boat pref is 2 and the
        // boat at index 2 is active.
        Run("click MainMenu.BoatSelection", "click MultiCarouselsController.SecondPosition", "click MainMenu.Select");
        Assert.Equal(2, PlayerPrefs.GetInt("boatNumber"));
        Assert.True(Find<MainMenu>().boat[2].activeSelf);
    }

    [Fact]
    public void EscapeHeldClosesTheShopOnceThenAsksToQuit()
    {
        // Escape held over five frames counts as one press: it closes the shop and does not go on
        // to open the quit panel.
        New("pref BV 1", "frames 1", "click MainMenu.ShopButton", "key Escape 5");
        var menu = Find<MainMenu>();
        Assert.False(menu.shopPanel.activeSelf);
        Assert.False(menu.quitPanel.activeSelf);
        // A second hold, with the shop already closed, opens the quit panel with its dialogue.
        Run("key Escape 5");
        Assert.True(menu.quitPanel.activeSelf && menu.quitDialouge.activeSelf);
        Run("click MainMenu.QuitNo");
        Assert.False(menu.quitPanel.activeSelf);
        // QuitYes after MoreGames hides the quit panel without quitting. Only QuitYes after an
        // Escape press sets Engine.quitting, the flag that Application.Quit raises.
        Run("click MainMenu.MoreGames", "click MainMenu.QuitYes");
        Assert.False(menu.quitPanel.activeSelf);
        Assert.False(Engine.quitting);
        Run("key Escape", "click MainMenu.QuitYes");
        Assert.True(Engine.quitting);
    }

    [Fact]
    public void Job11_SettingsAreSavedAndReappliedAtStart()
    {
        // The off buttons save 1 under music and under sound. LoadLevel(0) rebuilds the scene, so
        // on the next frame the scripts must read these prefs back to stop the music, show the
        // button that turns it on and hide the game sounds.
        New("frames 1", "click MainMenu.Settings", "frames 1", "click GameSettings.musicSourceOff", "click GameSettings.soundOffOverOn");
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Application.LoadLevel(0);
        Run("frames 1");
        var settings = Find<GameSettings>();
        Assert.False(settings.musicSource.isPlaying);
        Assert.True(settings.musicOn.activeSelf && !settings.musicOff.activeSelf);
        Assert.False(settings.gameSounds.activeSelf);
        Run("click GameSettings.musicSourceOn", "click GameSettings.soundOnOverOff");
        Assert.True(settings.musicSource.isPlaying && settings.gameSounds.activeSelf);
        // Turning both back on saves 0 for each, so their sum is 0.
        Assert.Equal(0, PlayerPrefs.GetInt("music") + PlayerPrefs.GetInt("sound"));
        Run("click MainMenu.Settings", "frames 1");
        Assert.True(settings.gPGOn.activeSelf);
        Run("click GameSettings.GPGLog", "frames 1");
        Assert.True(settings.gPGOff.activeSelf && !settings.gPGOn.activeSelf);
        // Application.OpenURL writes its URL to the console, so the console output is captured to
        // check that the privacy policy link was opened.
        var printed = new StringWriter();
        System.Console.SetOut(printed);
        Run("click GameSettings.PrivacyPolicy", "click GameSettings.OnBack");
        Assert.Contains("OpenURL http://www.studio.example/docs/policyPrivacy.html", printed.ToString());
        Assert.False(settings.settings.activeSelf);
    }

    [Fact]
    public void Job12_CarouselShowsEachSlotWithPriceAndMarks()
    {
        // Pref character2 1 marks character slot 2 as owned.
        New("pref BV 1", "pref character2 1", "frames 1", "click MainMenu.Me", "frames 1");
        var multi = Find<MultiCarouselsController>();
        // Slot 0, Skipper, shows no price. Slot 1, Diver, is not owned and shows 2000, and Captain
        // at slot 2 shows no price because of that pref. Both carousels move together, and the
        // shop follows the slot through currentObjectIndex.
        Assert.Equal("Skipper", multi.objectName.text);
        Assert.False(multi.charPriceButton.activeSelf);
        Assert.True(multi.selectedCharButton.activeSelf);
        Run("click MultiCarouselsController.onNext");
        Assert.Equal(new[] { 1, 1 }, multi.carousels.Select(c => c.m_SelectedSlotIndex));
        Assert.Equal("Diver", multi.objectName.text);
        Assert.Equal("2000", multi.objectPrice.text);
        Assert.True(multi.charPriceButton.activeSelf);
        Assert.False(multi.selectedCharButton.activeSelf);
        Assert.Equal(1, multi.purchasingProducts.currentObjectIndex);
        Run("click MultiCarouselsController.onNext");
        Assert.Equal("Captain", multi.objectName.text);
        Assert.False(multi.charPriceButton.activeSelf);
        // onNext past the last slot wraps to 0, and onPrevious from 0 wraps back to Captain at 2.
        Run("click MultiCarouselsController.onNext");
        Assert.Equal(new[] { 0, 0 }, multi.carousels.Select(c => c.m_SelectedSlotIndex));
        Run("click MultiCarouselsController.onPrevious");
        Assert.Equal("Captain", multi.objectName.text);
        Run("click MultiCarouselsController.FirstPosition");
        Assert.Equal("Diver", multi.objectName.text);
        Assert.Equal(new[] { 1, 1 }, multi.carousels.Select(c => c.m_SelectedSlotIndex));
        Run("click MultiCarouselsController.zeroPosition");
        Assert.Equal("Skipper", multi.objectName.text);
        // Holding Horizontal at -1 for three frames steps once, backwards from 0 to 2.
        Run("axis Horizontal -1", "frames 3", "axis Horizontal 0", "frames 1");
        Assert.Equal(new[] { 2, 2 }, multi.carousels.Select(c => c.m_SelectedSlotIndex));
        Assert.Equal("Captain", multi.objectName.text);
        // Vertical input is expected not to move the slot: from 2, the single onNext lands on 0.
        Run("axis Vertical -1", "frames 1", "axis Vertical 0", "click MultiCarouselsController.onNext");
        Assert.Equal(new[] { 0, 0 }, multi.carousels.Select(c => c.m_SelectedSlotIndex));
    }

    [Fact]
    public void SingleCarouselStepsOncePerPush()
    {
        // Holding Horizontal at 1 for three frames steps once, from 0 to 1.
        New("frames 1", "axis Horizontal 1", "frames 3");
        var carousel = Find<SingleCarouselController>().carousel;
        Assert.Equal(1, carousel.m_SelectedSlotIndex);
        // The held push of -1 brings the slot back to 0. A new push of -1, after a neutral frame,
        // steps again and wraps from 0 to 2, so the axis has to return to 0 before another step
        // counts.
        Run("axis Horizontal 0", "frames 1", "axis Horizontal -1", "frames 3", "axis Horizontal 0", "frames 1", "axis Horizontal -1", "frames 1");
        Assert.Equal(2, carousel.m_SelectedSlotIndex);
        // A push of 0.005 for two frames is too small to move the carousel.
        Run("axis Horizontal 0", "frames 1", "axis Horizontal 0.005", "frames 2");
        Assert.Equal(2, carousel.m_SelectedSlotIndex);
    }

    [Fact]
    public void Job13_FirstStartGiftsAndWelcomePanels()
    {
        // Without pref BV, the first start gives 1000 coins, 10 shields and 5 life jackets, owns
        // character 0 and boat 0, and shows the magnet upgrade at a quarter.
        New("frames 1");
        var shop = Find<PurchasingProducts>();
        Assert.Equal(1000, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(10, PlayerPrefs.GetInt("totalShields"));
        Assert.Equal(5, PlayerPrefs.GetInt("lifeJackets"));
        Assert.Equal(1, PlayerPrefs.GetInt("character0"));
        Assert.Equal(1, PlayerPrefs.GetInt("boat0"));
        Assert.Equal(0.25f, shop.magnetPowerImage.fillAmount);
        Assert.Equal("1000", Find<MainMenu>().currentCoinsText.text);
        Assert.True(shop.welcomPanel.activeSelf && shop.freeShieldsPanel.activeSelf);
        // The gift panels then open one after another as each free button is clicked, and the last
        // click closes the welcome panel.
        Run("click PurchasingProducts.FreeShieldsButton");
        Assert.True(shop.freeLifeJacketPanel.activeSelf && !shop.freeShieldsPanel.activeSelf);
        Run("click PurchasingProducts.FreeLifeJacketsButton");
        Assert.True(shop.freeCoinsPanel.activeSelf);
        Run("click PurchasingProducts.FreeCoinsButton");
        Assert.False(shop.welcomPanel.activeSelf || shop.freeCoinsPanel.activeSelf);
    }

    [Fact]
    public void Job13_BuyingACharacterWithCoinsOrFailingForWantOfThem()
    {
        // Diver costs 2000, the price the carousel shows, so 3000 coins become 1000, and the
        // bought slot is also selected.
        New("pref BV 1", "pref totalCoins 3000", "frames 1", "click MainMenu.Me", "frames 1", "click MultiCarouselsController.onNext",
            "click PurchasingProducts.Char_n_Boat_Purchase");
        var shop = Find<PurchasingProducts>();
        Assert.Equal(1000, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("character1"));
        Assert.Equal(1, PlayerPrefs.GetInt("characterNumber"));
        Assert.False(shop.charPriceTag.activeSelf);
        Assert.True(shop.selectedButton_Char.activeSelf);
        Assert.False(shop.lockDescp.activeSelf);
        // The next slot's buy fails with 1000 coins: lockDescp shows, and coins and ownership stay
        // as they were.
        Run("click MultiCarouselsController.onNext", "click PurchasingProducts.Char_n_Boat_Purchase");
        Assert.True(shop.lockDescp.activeSelf);
        Assert.Equal(1000, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("character2"));
        // Buying the boat at slot 1 with exactly 2000 coins leaves 0.
        Run("pref totalCoins 2000", "click MainMenu.BoatSelection", "click MultiCarouselsController.FirstPosition",
            "click PurchasingProducts.Char_n_Boat_Purchase");
        Assert.Equal(1, PlayerPrefs.GetInt("boat1"));
        Assert.Equal(1, PlayerPrefs.GetInt("boatNumber"));
        Assert.Equal(0, PlayerPrefs.GetInt("totalCoins"));
        Assert.False(shop.boatPriceTag.activeSelf);
    }

    [Theory]
    [InlineData("lifeJacketPanel", "lifeJackets", 500)]
    [InlineData("shieldPanel", "totalShields", 300)]
    public void Job13_LifeJacketsAndShieldsBySix(string panel, string key, int price)
    {
        // Each row opens one shop panel with 100 coins more than its price. One buy adds 6 and
        // leaves 100, and a second buy with 100 coins fails.
        New("pref BV 1", "pref totalCoins " + (price + 100), "frames 1", "click PurchasingProducts." + panel + ".SetActive true", "click PurchasingProducts.ShopPurchasing");
        Assert.Equal(6, PlayerPrefs.GetInt(key));
        Assert.Equal(100, PlayerPrefs.GetInt("totalCoins"));
        // After either buy, the main menu's shield text must match the saved shield count.
        Assert.Equal(PlayerPrefs.GetInt("totalShields").ToString(), Find<MainMenu>().shieldTextMainMenu.text);
        Run("click PurchasingProducts.ShopPurchasing");
        Assert.True(Find<PurchasingProducts>().lockDescp.activeSelf);
        Assert.Equal(6, PlayerPrefs.GetInt(key));
    }

    [Theory]
    [InlineData("magnetPanel", "magnetTime", "magnetPowerImage", "magnet_P_T", "magnet_Dscrpt")]
    [InlineData("doubleScorePanel", "doubleScoreTime", "doubleScorePowerImage", "doubleScore_P_T", "doubleCoin_Dscrpt")]
    public void Job13_UpgradesInFourSteps(string panel, string key, string image, string tag, string description)
    {
        // Coins are set after the first frame, because a start without pref BV grants the
        // 1000-coin gift on that frame. Each upgrade adds 6 seconds and a quarter of the bar,
        // giving 12, 18 and 24 seconds at costs of 500, 1000 and 2000, so 3600 coins end at 100.
        New("frames 1", "pref totalCoins 3600", "click PurchasingProducts." + panel + ".SetActive true");
        var fill = (Image)typeof(PurchasingProducts).GetField(image).GetValue(Find<PurchasingProducts>());
        foreach (var (seconds, fillAmount, coins) in new[] { (12f, .5f, 3100), (18f, .75f, 2100), (24f, 1f, 100) })
        {
            Run("click PurchasingProducts.ShopPurchasing");
            Assert.Equal(seconds, PlayerPrefs.GetFloat(key));
            Assert.Equal(fillAmount, fill.fillAmount);
            Assert.Equal(coins, PlayerPrefs.GetInt("totalCoins"));
        }
        // At the top step the price tag hides and the description shows. A further buy fails, and
        // the time stays 24.
        Assert.False(((GameObject)typeof(PurchasingProducts).GetField(tag).GetValue(Find<PurchasingProducts>())).activeSelf);
        Assert.True(((GameObject)typeof(PurchasingProducts).GetField(description).GetValue(Find<PurchasingProducts>())).activeSelf);
        Run("click PurchasingProducts.ShopPurchasing");
        Assert.True(Find<PurchasingProducts>().lockDescp.activeSelf);
        Assert.Equal(24f, PlayerPrefs.GetFloat(key));
    }

    [Fact]
    public void Job13_OneShotBuys()
    {
        // The two one-shot buys cost 1250 together, so 1300 coins leave 50, too few for another
        // shield.
        New("pref BV 1", "pref totalCoins 1300", "frames 1", "click PurchasingProducts.LifeJacketOneShot", "click PurchasingProducts.ShieldOneShot");
        Assert.Equal(50, PlayerPrefs.GetInt("totalCoins"));
        Run("click PurchasingProducts.ShieldOneShot");
        Assert.True(Find<PurchasingProducts>().lockDescp.activeSelf);
        Assert.Equal(50, PlayerPrefs.GetInt("totalCoins"));
    }

    [Fact]
    public void Job14_StoreShowsItsPricesAndDeclinesUnpaid()
    {
        // With ten coins and no approval, all 15 price texts, meaning every Text field other than
        // the three totals, read 0.99. Neither buy changes the coins or DCIAP or shows the success
        // panel.
        New("pref BV 1", "pref totalCoins 10", "frames 1");
        var store = Find<CompleteProject.Purchaser>();
        var prices = typeof(CompleteProject.Purchaser).GetFields().Where(f => f.FieldType == typeof(Text)).Select(f => (Text)f.GetValue(store))
            .Where(t => t != store.totalCoinsText && t != store.totalShieldsText && t != store.totalLifeJacketsText).ToList();
        Assert.Equal(15, prices.Count);
        Assert.All(prices, t => Assert.Equal("0.99", t.text));
        Run("click Purchaser.BuyCoinsSack", "click Purchaser.BuyDoubleCoins");
        Assert.Equal(10, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("DCIAP"));
        Assert.False(store.successPurchasePanel.activeSelf);
    }

    [Theory]
    [InlineData("BuyArmourChest", 0, 150, 150)]
    [InlineData("BuyChampWallet", 100000, 100, 100)]
    [InlineData("BuyCoinsChest", 500000, 0, 0)]
    [InlineData("BuyCoinsSack", 8000, 0, 0)]
    [InlineData("BuyCoinsBounty", 75000, 0, 0)]
    [InlineData("BuyCoinsDen", 150000, 0, 0)]
    [InlineData("BuyCoinsVault", 350000, 0, 0)]
    [InlineData("BuyComboPack", 5000, 6, 6)]
    [InlineData("BuyProPack", 40000, 40, 40)]
    [InlineData("BuyShieldCase", 0, 0, 30)]
    [InlineData("BuyShieldBucket", 0, 0, 60)]
    [InlineData("BuyShieldHeap", 0, 0, 130)]
    public void ApprovedPurchasesGrantTheirGoods(string buy, int coins, int shields, int jackets)
    {
        // With pref BV 1 every count starts at 0, so each row gives exactly what that pack grants,
        // and the store's coin text must match the new total.
        New("pref BV 1", "frames 1");
        UnityPurchasing.ApprovePurchases();
        Run("click Purchaser." + buy);
        Assert.Equal(coins, PlayerPrefs.GetInt("totalCoins"));
        Assert.Equal(shields, PlayerPrefs.GetInt("totalShields"));
        Assert.Equal(jackets, PlayerPrefs.GetInt("lifeJackets"));
        var store = Find<CompleteProject.Purchaser>();
        Assert.True(store.successPurchasePanel.activeSelf);
        Assert.Equal(coins.ToString(), store.totalCoinsText.text);
    }

    [Fact]
    public void ApprovedDoubleCoinsDoublesEveryCoin()
    {
        New("pref BV 1", "frames 1");
        UnityPurchasing.ApprovePurchases();
        Run("click Purchaser.BuyDoubleCoins");
        Assert.Equal(1, PlayerPrefs.GetInt("DCIAP"));
    }

    [Fact]
    public void Job15_FinishedAdDoublesTheRunsCoinsOnTheRetryPanel()
    {
        // The run earned 40 coins, so the finished ad shows 80 Coins and adds the extra 40 to the
        // 100 saved, giving 140; the double button then hides.
        New("pref BV 1", "pref retry 1", "pref gamePlayCoins 40", "pref totalCoins 100", "frames 1");
        var rewarded = Find<RewardedVideo>();
        Assert.True(rewarded.doubleButtonObject.activeSelf);
        Run("click RewardedVideo.ShowRewardedAd");
        Assert.Equal("80 Coins", rewarded.doubleCoinText.text);
        Assert.Equal(140, PlayerPrefs.GetInt("totalCoins"));
        Assert.True(rewarded.winEffect_DB.activeSelf && rewarded.winEffect_DCoinsPack.activeSelf);
        Assert.False(rewarded.doubleButtonObject.activeSelf);
        Run("click RewardedVideo.TapToContinueButton");
        Assert.True(rewarded.retryPanel.activeSelf);
    }

    [Theory]
    [InlineData("click MainMenu.FreeCoins")]
    [InlineData("frames 1")]
    public void FreeCoinsFromThePanelOrTheMainMenu(string open)
    {
        // Both rows expect the free-coins reward: one opens it from the main menu, the other with
        // just a frame after the start. The gain must be one of randomFreeCoins and appear in the
        // panel text, and TurnOffPanels closes the panels and refreshes the total.
        New("pref BV 1", "pref totalCoins 100", "frames 1", open, "click RewardedVideo.ShowRewardedAd");
        var rewarded = Find<RewardedVideo>();
        int gained = PlayerPrefs.GetInt("totalCoins") - 100;
        Assert.Contains(gained, rewarded.randomFreeCoins);
        Assert.Equal("You got " + gained + " Coins", rewarded.freeCoinsText.text);
        Assert.True(rewarded.winEffect_FC.activeSelf && rewarded.winEffec_FreeCoinsPack.activeSelf);
        Run("click RewardedVideo.TurnOffPanels");
        Assert.False(rewarded.freeCoinsPanel.activeSelf || rewarded.winEffec_FreeCoinsPack.activeSelf);
        Assert.Equal(PlayerPrefs.GetInt("totalCoins").ToString(), rewarded.totalCoinsText.text);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void RewardPanelGivesARandomReward(int seed)
    {
        New("pref BV 1", "pref totalCoins 100", "pref totalShields 1", "pref lifeJackets 1", "frames 1", "click MainMenu.Me", "click MainMenu.RewardButton");
        // The seed is set just before the ad, so each row's reward is drawn from a known seed.
        // Exactly one of shields, life jackets or coins rises from its start of 1, 1 or 100.
        // Shields and jackets report in rewardText, coins in freeCoinsText.
        Random.InitState(seed);
        Run("click RewardedVideo.ShowRewardedAd");
        var rewarded = Find<RewardedVideo>();
        int shields = PlayerPrefs.GetInt("totalShields") - 1, jackets = PlayerPrefs.GetInt("lifeJackets") - 1, coins = PlayerPrefs.GetInt("totalCoins") - 100;
        string expected = shields > 0 ? "you got " + shields + " shields" : jackets > 0 ? "You got " + jackets + " life Jackets" : "You got " + coins + " Coins";
        Assert.Equal(expected, shields > 0 || jackets > 0 ? rewarded.rewardText.text : rewarded.freeCoinsText.text);
        Assert.Equal(1, new[] { shields > 0, jackets > 0, coins > 0 }.Count(b => b));
        Assert.True(rewarded.winTapButton.activeSelf);
        Run("click RewardedVideo.TapToContinueButton");
        Assert.False(rewarded.rewardPanel.activeSelf);
    }

    [Fact]
    public void Job16_ChildMeshesAreJoinedAndHidden()
    {
        New("frames 1");
        // Two one-triangle children sit at x 5 and at z 5. Both combine scripts are expected to
        // join them into one mesh with their six world-space vertices and indices 0 to 5, then
        // hide the children but not the parent.
        var triangle = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 1, 0) };
        var worldParts = triangle.Select(v => v + new Vector3(5, 0, 0)).Concat(triangle.Select(v => v + new Vector3(0, 0, 5)));
        foreach (var script in new MonoBehaviour[] { Find<CombineMesh>(), Find<CombineMeshes>() })
        {
            Assert.Equal(worldParts, script.GetComponent<MeshFilter>().mesh.vertices);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, script.GetComponent<MeshFilter>().mesh.triangles);
            Assert.True(script.gameObject.activeSelf);
            Assert.All(script.transform.Cast<Transform>(), c => Assert.False(c.gameObject.activeSelf));
        }
        // SingleMeshConversation's mesh also holds the world-space vertices, though its object
        // sits at (100, 0, 0).
        var single = Find<SingleMeshConversation>();
        Assert.Equal(worldParts, single.GetComponent<MeshFilter>().mesh.vertices);
        Assert.Equal(new Vector3(100, 0, 0), single.transform.position);
        Assert.True(Find<CombineMeshes>().meshBool);
    }

    [Fact]
    public void Job17_IntroCameraFliesInThenStartsAndSpeedsUp()
    {
        Running();
        // The intro camera begins more than 100 units from its first point. After 2 seconds the
        // environment's movement is on, and the camera gains more z in the second half-second than
        // in the first, so it is speeding up.
        var intro = Find<CameraFirstMovement>();
        var point = intro.cameraPoint[0].position;
        Assert.True(Vector3.Distance(intro.transform.position, point) > 100);
        Run("wait 2");
        Assert.True(Find<EnviornmentMovement>().enabled);
        float z0 = intro.transform.position.z;
        Run("wait 0.5");
        float z1 = intro.transform.position.z;
        Run("wait 0.5");
        float z2 = intro.transform.position.z;
        Assert.True(z1 > z0 && z2 - z1 > z1 - z0);
        Assert.True(intro.speed > 10);
    }

    [Fact]
    public void Job17_MenuCameraCirclesItsTarget()
    {
        New("frames 1");
        // After a second the circling camera faces its target within 1e-3 and has moved more than
        // 5 units. It is no nearer the target than at the start and at most 3 units farther.
        var circling = Find<CameraRoatation>();
        var target = circling.target.transform.position;
        var start = circling.transform.position;
        Run("wait 1");
        var facing = circling.transform.rotation * Vector3.forward;
        var toTarget = (target - circling.transform.position).normalized;
        Assert.True(Vector3.Distance(facing, toTarget) < 1e-3f);
        Assert.True(Vector3.Distance(start, circling.transform.position) > 5);
        Assert.InRange(Vector3.Distance(target, circling.transform.position), Vector3.Distance(target, start), Vector3.Distance(target, start) + 3);
    }

    [Fact]
    public void Job18_LogoShowsOnceTheFadeHasPassed()
    {
        // The logo is still hidden at 1.4 seconds and shown by 1.6.
        New("wait 1.4");
        Assert.False(Find<ComingSoon>().logo.activeSelf);
        Run("wait 0.2");
        Assert.True(Find<ComingSoon>().logo.activeSelf);
    }
}
