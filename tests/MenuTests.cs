/*
 * Each test drives the Menu scene through commands and then checks PlayerPrefs, which objects are
 * active, and the console output. The Play base constructor resets the engine and restarts the
 * scenes, so every test begins fresh. Ad outcomes are controlled by setting Advertisement.ready
 * and viewerResult before the ad commands run. Tests run one at a time because they share static
 * engine state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void OpeningTheMenuOwnsAndEquipsWeaponZeroAndShowsTheCash()
    {
        // The three values are the cash, the ownership flag of weapon 0, and the equipped index,
        // so a fresh start owns and equips weapon 0 with no cash.
        Assert.Equal(new[] { 0, 1, 0 }, new[] { PlayerPrefs.GetInt("cash"), PlayerPrefs.GetInt("myarm_0"), PlayerPrefs.GetInt("selected") });
        Assert.Equal(new[] { true, false, false }, Menu.Selector.Select(s => s.activeSelf));
        Assert.Equal(new[] { true, false, false }, Menu.MenuWeapon.Select(w => w.activeSelf));
        Assert.Equal("0", Menu.GameCash.text);
        PlayerPrefs.SetInt("cash", 70);
        // The label updates from PlayerPrefs on a later frame, so the short wait is what turns 70
        // into "70".
        Do("wait 0.02");
        Assert.Equal("70", Menu.GameCash.text);
        PlayerPrefs.SetInt("cash", -5);
        Do("wait 0.02");
        // During the wait the menu stores a negative balance back as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("cash"));
    }

    [Fact]
    public void LookingAtAWeaponShowsSelectWhenOwnedAndThePriceWhenNot()
    {
        Do("Menu.SelectWeapon 2");
        Assert.Equal(new[] { false, false, true }, Menu.Selector.Select(s => s.activeSelf));
        // Weapon 2 is not owned, so its price of 200 is shown beside the buy button.
        Assert.Equal("200", Menu.cash.text);
        Assert.True(Menu.buy.activeSelf && Menu.cash.transform.parent.gameObject.activeSelf && !Menu.Select.activeSelf);
        Do("Menu.SelectWeapon 0");
        Assert.True(!Menu.buy.activeSelf && !Menu.cash.transform.parent.gameObject.activeSelf && Menu.Select.activeSelf);
    }

    [Fact]
    public void BuyingTakesThePriceAndNeedsEnoughCash()
    {
        PlayerPrefs.SetInt("cash", 150);
        Do("Menu.SelectWeapon 1", "Menu.BuyWeapon");
        // Starting from 150 and ending at 50 means weapon 1 costs 100.
        Assert.Equal(50, PlayerPrefs.GetInt("cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("myarm_1"));
        Assert.True(Menu.Select.activeSelf && !Menu.buy.activeSelf);
        // Only 50 is left for the 200 weapon, so cash, ownership and the buy button all stay as
        // they were.
        Do("Menu.SelectWeapon 2", "Menu.BuyWeapon");
        Assert.Equal(50, PlayerPrefs.GetInt("cash"));
        Assert.Equal(0, PlayerPrefs.GetInt("myarm_2"));
        Assert.True(Menu.buy.activeSelf && !Menu.Select.activeSelf);
    }

    [Fact]
    public void EquippingAWeaponSavesItAndTheGameThrowsIt()
    {
        // Ownership is set directly so that equipping can be tested without buying first.
        PlayerPrefs.SetInt("myarm_1", 1);
        Do("Menu.SelectWeapon 1", "Menu.SelectBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("selected"));
        Assert.Equal(new[] { false, true, false }, Menu.MenuWeapon.Select(w => w.activeSelf));
        var game = StartGame();
        Assert.Equal(new[] { false, true, false }, game.weapon.Select(w => w.activeSelf));
    }

    [Fact]
    public void ARewardedVideoGivesFiftyCashOnlyWhenWatchedToTheEnd()
    {
        Advertisement.ready = false;
        // Neither call pays while no ad is ready, which is why a single finished view later gives
        // exactly 50.
        Do("Menu.RewardedAd", "Menu.RewardedAd");
        Advertisement.ready = true;
        Do("Menu.RewardedAd");
        Assert.Equal(50, PlayerPrefs.GetInt("cash"));
        Advertisement.viewerResult = ShowResult.Skipped;
        Do("Menu.RewardedAd");
        Advertisement.viewerResult = ShowResult.Failed;
        Do("Menu.RewardedAd");
        Assert.Equal(50, PlayerPrefs.GetInt("cash"));
    }

    [Fact]
    public void PlayShowsLoadingAndAnAdThenTheGame()
    {
        // The local keeps this menu instance, because the Menu lookup searches the scene anew on
        // each use.
        var menu = Menu;
        menu.PlayBtn();
        Assert.True(menu.Loading.activeSelf);
        Assert.Contains("[ad] video shown", output.ToString());
        Do("wait 0.02");
        Assert.Equal("Game", Engine.scene);
    }

    [Fact]
    public void RateOpensTheStorePageOfTheApp()
    {
        Do("Menu.Rateus");
        Assert.Contains("[open] https://play.google.com/store/apps/details?id=" + Application.identifier, output.ToString());
    }

    [Fact]
    public void ExitShowsAnAdAndQuits()
    {
        Do("Menu.ExitAd");
        Assert.Contains("[ad] video shown", output.ToString());
        // Showing the exit ad does not quit the game. Only the confirmation command does.
        Assert.False(Engine.quit);
        Do("Menu.ExitYEs");
        Assert.True(Engine.quit);
    }
}
