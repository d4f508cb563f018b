/*
 * xUnit checks of a level's course: what starting shows, a throw that cuts fruit or misses,
 * clearing circles up to the level's end with its saved level and cash, the Home and Next buttons,
 * rewarded-video cash and the wrap from the last circle back to the first. Several tests pick a
 * circle by index and rebuild the level, relying on the fruit layout Scenes gives each circle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void StartingALevelShowsTheBladeOneCircleAndTheLevels()
    {
        PlayerPrefs.SetInt("level", 4);
        var game = StartGame();
        Assert.Equal(new[] { true, false, false }, game.weapon.Select(w => w.activeSelf));
        // Exactly one of the ten circles may be active.
        Assert.Equal(new[] { game.No }, Enumerable.Range(0, 10).Where(i => game.Circles[i].activeSelf));
        Assert.Equal(("Level 4", "Level 5", 0f), (game.l1.text, game.l2.text, game.LoadLevel.fillAmount));
    }

    [Fact]
    public void AThrowCutsTheFruitOnItsPathWithSoundAndSplashAndComesBack()
    {
        var game = StartGame();
        var blade = game.curweapon.transform;
        var circle = Circle(game);
        int fruits = circle.childCount;
        Hit(game, "wait 0.1");
        Assert.True(blade.position.y > 0);
        Assert.True(circle.childCount < fruits);
        Assert.Contains("[sound] hit", output.ToString());
        Assert.True(game.Splash.activeSelf);
        Do("tap", "wait 0.5");
        // "(0.00, -3.00)" is the two-decimal text of the Vector3, so the blade must be back
        // exactly where Scenes put it.
        Assert.Equal("(0.00, -3.00)", blade.position.ToString());
        Do("wait 0.7");
        Assert.False(game.Fail.activeSelf || game.Splash.activeSelf);
    }

    [Fact]
    public void AThrowThatHitsNothingFails()
    {
        var game = StartGame();
        // Circle 0 has one fruit, starting at local (2, 0); a blade at x 0 only meets a box whose
        // centre is within 0.5 sideways, so a fruit beyond 1.5 leaves its path clear.
        game.No = 0;
        game.GenerateNewLevel();
        var fruit = Circle(game).GetChild(0);
        WaitFor(() => System.Math.Abs(fruit.position.x) > 1.5f);
        output.GetStringBuilder().Clear();
        Do("tap", "wait 0.6");
        Assert.True(game.Fail.activeSelf);
        Assert.False(game.curweapon.activeSelf);
        // A fail must stop time, which halts every scaled wait in the engine.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("[ad] video shown", output.ToString());
    }

    [Fact]
    public void ClearingACircleMovesTheBarAQuarterAndShowsTheNextCircle()
    {
        var game = StartGame();
        int first = game.No;
        ClearCircle(game);
        Assert.Equal(0.25f, game.LoadLevel.fillAmount);
        Assert.Equal((first + 1) % 10, game.No);
        Assert.True(game.Circles[game.No].activeSelf && !game.Circles[first].activeSelf);
        Assert.False(game.Complete.activeSelf);
    }

    [Fact]
    public void ClearingTheFourthCircleFinishesTheLevel()
    {
        var game = StartGame();
        output.GetStringBuilder().Clear();
        for (int i = 0; i < 4; i++)
        {
            // The bar reads 0, 0.25, 0.5 and 0.75 before each clear, and Complete shows only after
            // the fourth.
            Assert.Equal((i / 4f, false), (game.LoadLevel.fillAmount, game.Complete.activeSelf));
            ClearCircle(game);
        }
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.Equal(150, PlayerPrefs.GetInt("cash"));
        Assert.True(game.Complete.activeSelf);
        Assert.Contains("[ad] video shown", output.ToString());
    }

    [Fact]
    public void HomeAndNextRestartTimeAndLoadTheirScene()
    {
        StartGame();
        Time.timeScale = 0;
        Do("gameplay.Home");
        Assert.Equal(("Menu", 1f), (Engine.scene, Time.timeScale));
        var game = StartGame();
        Time.timeScale = 0;
        output.GetStringBuilder().Clear();
        Do("gameplay.Next");
        Assert.Equal(("Game", 1f), (Engine.scene, Time.timeScale));
        // The implicit bool is false for the old gameplay script, destroyed when Next reloaded
        // Game.
        Assert.False(game);
        Assert.Contains("[ad] video shown", output.ToString());
    }

    [Fact]
    public void ADoubleRewardVideoGivesFiftyCash()
    {
        StartGame();
        Advertisement.ready = false;
        // With 50 cash at the end, the two requests made while ads were not ready must have added
        // nothing.
        Do("gameplay.RewardedAd", "gameplay.RewardedAd");
        Advertisement.ready = true;
        Do("gameplay.RewardedAd");
        Assert.Equal(50, PlayerPrefs.GetInt("cash"));
    }

    [Fact]
    public void TheNextCircleAfterTheLastIsTheFirst()
    {
        var game = StartGame();
        game.No = 9;
        game.Comp();
        Do("wait 1.3");
        Assert.True(game.Circles[0].activeSelf && !game.Circles[9].activeSelf);
    }

    [Fact]
    public void ASecondHitWithinTheSplashDoesNotRestartIt()
    {
        var game = StartGame();
        // Circle 1 holds two fruits, at 40 and 220 degrees, and both must be gone, with two hit
        // sounds.
        game.No = 1;
        game.GenerateNewLevel();
        var circle = Circle(game);
        Hit(game, "wait 0");
        WaitFor(() => game.Splash.activeSelf);
        Do("wait 1.2");
        Assert.Equal(0, circle.childCount);
        // Splitting on the sound line and subtracting one counts how often it was printed.
        Assert.Equal(2, output.ToString().Split("[sound] hit").Length - 1);
        Assert.False(game.Splash.activeSelf);
    }
}
