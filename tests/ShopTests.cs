/*
 * Checks the shop, coin packs, sound settings and what survives a relaunch, all through the menu
 * commands. The Launch overload writes a fresh user with a given coin count and one owned ship to
 * PlayerPrefs before the scene loads, so the menu starts from that record. Hit spawns an item on
 * the ship and returns the first Audio under the sound controller, which is the one-shot the
 * pick-up played. StoreStandIn.paid decides whether a pack purchase goes through.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
    static UserData User => UserController.User;
    static UIController Ui => UIController.Self;
    static SoundController Sound => SoundController.Self;
    static GameObject Button(int _i) => AssetsCantroller.Self.buyMeButtons[_i];
    static string ShipModel => Find<PlayerController>().myShip.name;

    void Launch(int _coins, int _owned = 0)
    {
        UserController.User = UserData.GenerateData();
        User.CoinsCount = _coins;
        // myShips is indexed from 0 while ship numbers start at 1; for example, owning index 2
        // means ship 3.
        User.myShips[_owned] = true;
        UserController.Save();
        Launch();
    }

    static Audio Hit(GameObject _item)
    {
        Object.Instantiate(_item, Vector3.zero, Quaternion.identity);
        Run("wait 0.05");
        return Sound.GetComponentInChildren<Audio>();
    }

    static void StartRun()
    {
        Run("click UIController.ReloadGameButton", "wait 1");
        Game.complexity = 0;
    }

    [Fact]
    public void BuyingAShipTakesItsPriceOwnsSelectsAndSwapsIt()
    {
        Launch(1500);
        Run("click UIController.GoToShop", "wait 2.5", "click UIAnimation.GoToShopToggle", "wait 1.5");
        // After the first shop toggle, shipShop is the first sibling.
        Assert.Equal(0, Find<UIAnimation>().shipShop.GetSiblingIndex());
        Run("click UIAnimation.GoToShopToggle", "wait 1.5", "click UIController.BuyThisShip 2");
        // Ship 2 costs 500, so 1500 coins leave 1000; with 600 coins the last check ends at 100.
        Assert.Equal(1000, User.CoinsCount);
        Assert.Equal("1000", Ui.coinTextShop.text);
        Assert.True(User.myShips[1]);
        // The buy button for ship 2 is at index 1 and is hidden once the ship is owned.
        Assert.False(Button(1).activeSelf);
        Assert.Equal("Ship2", ShipModel);
        // ShopController.SetShipNumber swaps the model shown. Selecting 2 through UIController
        // then shows Ship2 again back in the menu.
        Run("click ShopController.SetShipNumber 1");
        Assert.Equal("Ship1", ShipModel);
        Run("click UIController.SetShipNumber 2", "click UIController.GoToMenu", "wait 2.5");
        Assert.Equal("Ship2", ShipModel);
        StartRun();
        // Ship 2 runs with two lives and a top speed of 9.
        Assert.Equal("2", Ui.lifeCounter.text);
        Assert.Equal(9, Game.maxGameSpeed);
    }

    [Fact]
    public void OwnedButtonsHideOnOpenAndTooFewCoinsOrNoNetworkBuyNothing()
    {
        Launch(600, 2);
        Run("click UIController.GoToShop", "wait 2.5");
        Assert.False(Button(2).activeSelf);
        Assert.True(Button(1).activeSelf);
        // Ship 4 costs more than 600 coins, and ship 2 is refused while the network is off.
        // Neither attempt changes coins, ownership or the selected ship.
        Run("click UIController.BuyThisShip 4", "network off", "click UIController.BuyThisShip 2");
        Assert.Equal(600, User.CoinsCount);
        Assert.Equal(1, User.shipNumber);
        Assert.False(User.myShips[1] || User.myShips[3]);
        Assert.True(Button(1).activeSelf);
        Assert.Equal("Ship1", ShipModel);
    }

    [Fact]
    public void CoinPacksAddTheirSumOnlyWhenPaidAndRestoreOnlyOnApple()
    {
        Launch(5);
        Run("click UIController.BuySmallPack");
        Assert.Contains("OnPurchaseFailed", output.ToString());
        Assert.Equal(5, User.CoinsCount);
        StoreStandIn.paid = true;
        Run("click UIController.BuySmallPack");
        // The small pack adds 10000, the medium 50000 and the large 200000: 5 + 10000 + 50000 +
        // 200000 = 260005.
        Assert.Equal(10005, User.CoinsCount);
        Run("click UIController.BuyMediumPack");
        Assert.Equal(60005, User.CoinsCount);
        Run("click UIController.BuyLargePack");
        Assert.Equal("260005", Ui.coinTextMenu.text);
        Run("click PurchaseController.RestorePurchases");
        // Restoring continues only on the iPhone platform; on Android nothing is logged.
        Assert.DoesNotContain("RestorePurchases continuing", output.ToString());
        Application.platform = RuntimePlatform.IPhonePlayer;
        Run("click PurchaseController.RestorePurchases");
        Assert.Contains("RestorePurchases continuing: True", output.ToString());
    }

    [Fact]
    public void SettingsSwitchesPauseAndResumeTheLoopsAndTintTheButtons()
    {
        Launch();
        Run("click UIController.MenuSettingsOpen true", "wait 1.5");
        Assert.True(Ui.settingsPanel.activeSelf);
        Run("click UIController.SoundSwich", "click UIController.MusicSwich");
        // Turning both switches off stops both loops and tints their buttons black; turning them
        // back on restarts the loops and turns the buttons white.
        Assert.False(Sound.musicSea.isPlaying || Sound.musicGame.isPlaying);
        Assert.Equal(Color.black, Ui.soundImage.color);
        Assert.Equal(Color.black, Ui.musicImage.color);
        Run("click UIController.SoundSwich", "click UIController.MusicSwich");
        Assert.True(Sound.musicSea.isPlaying && Sound.musicGame.isPlaying);
        Assert.Equal(Color.white, Ui.soundImage.color);
        Run("click UIController.MenuSettingsOpen false", "wait 1.5");
        Assert.False(Ui.settingsPanel.activeSelf);
    }

    [Fact]
    public void MusicAndSeaLoopAndOneShotsSpawnAndGo()
    {
        Launch();
        Assert.Equal("gameMusic", Sound.musicGame.clip.name);
        Assert.Equal("sea", Sound.musicSea.clip.name);
        Assert.True(Sound.musicGame.loop && Sound.musicSea.isPlaying);
        StartRun();
        Audio coin = Hit(AssetsCantroller.Self.coins[0]);
        Assert.Equal("coin", coin.name);
        Run("wait 1.1");
        // The coin's one-shot object is destroyed within 1.1 s.
        Assert.True(coin == null);
        Assert.Equal("life", Hit(AssetsCantroller.Self.rocks[0]).name);
    }

    [Fact]
    public void NoOneShotWhileSoundIsOff()
    {
        Launch();
        Run("click UIController.SoundSwich");
        StartRun();
        Hit(AssetsCantroller.Self.coins[0]);
        Assert.Equal("1", Ui.CoinCounter.text);
        // With sound off the coin still counts, but no Audio object is created.
        Assert.Null(Find<Audio>());
    }

    [Fact]
    public void PurchasesShipAndSwitchesSurviveASecondLaunch()
    {
        Launch(600);
        Run("click UIController.BuyThisShip 2", "click UIController.SoundSwich", "click UIController.MusicSwich");
        // The path is set again to the same file, and the second Launch reads the purchase, the
        // selection and the switches back from it.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Launch();
        Assert.Equal("100", Ui.coinTextMenu.text);
        Assert.Equal("Ship2", ShipModel);
        Assert.False(Sound.musicSea.isPlaying || Sound.musicGame.isPlaying);
        Assert.False(User.IsSoundPlay || User.IsMusicPlay);
    }
}
