/*
 * xUnit checks of the ads manager and of the turning circles; the ad stub prints an "[ad]" line
 * for each ad it is asked to show, and its ready and viewerResult fields let a test choose what
 * the service answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : Play
{
    [Fact]
    public void OneAdsManagerStartsTheServiceAndOutlivesItsLaterCopies()
    {
        var first = AdsManager.Instance;
        Assert.Contains("[ad] service started for game 1234567 in test mode", output.ToString());
        StartGame();
        Do("gameplay.Home");
        Assert.Same(first, AdsManager.Instance);
        // After the trip to Game and back, the Menu builder's new AdsManager must leave only one
        // manager among the roots.
        Assert.Single(Engine.roots, g => g.GetComponent<AdsManager>() != null);
    }

    [Fact]
    public void AnEmptyGameIdLogsAnErrorAndNoAdIsShown()
    {
        // Reset drops the registered scenes, so this AdsManager is built alone, with no game id
        // set.
        Engine.Reset();
        output.GetStringBuilder().Clear();
        var ads = new GameObject("AdsManager").AddComponent<AdsManager>();
        Engine.Step();
        Assert.Contains("error: Failed to initialize Unity Ads. Game ID is null or empty.", output.ToString());
        ads.LoadingAd();
        ads.ShowUnityAds_RewardedVideo(AdsManager.Reward.Cash, 100);
        Assert.DoesNotContain("[ad]", output.ToString());
    }

    [Fact]
    public void VideoResultsReachEverySubscriberAndEachAdReachesTheService()
    {
        var results = new List<string>();
        AdsManager.Instance.OnRewardedVideoCallBack += (result, reward, amount) => results.Add(result + " " + reward + " " + amount);
        foreach (var viewer in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed })
        {
            // The stub hands this result to the rewarded video's callback; the expected list pairs
            // Finished, Skipped and Failed with the manager's names for them.
            Advertisement.viewerResult = viewer;
            Do("Menu.RewardedAd");
        }
        Assert.Equal(new[] { "Completed Cash 100", "Skip Cash 100", "Failed Cash 100" }, results);
        output.GetStringBuilder().Clear();
        foreach (var ad in new[] { "LoadingAd", "GamePauseAd", "GameFailAd", "GameCompAd", "Home", "ShowUnitySkippable", "ShowBanner", "HideBanner" })
            Do("AdsManager." + ad);
        Assert.Equal(8, output.ToString().Split('\n').Count(l => l.StartsWith("[ad]")));
    }

    [Fact]
    public void CirclesTurnByTheirAngleTimesSpeedEachSecond()
    {
        var circle = Circle(StartGame());
        var turn = circle.GetComponent<AnimationScript>();
        var fruit = circle.GetChild(0);
        double Angle() => Math.Atan2(fruit.position.y - circle.position.y, fruit.position.x) * 180 / Math.PI;
        double before = Angle();
        Do("wait 1");
        // Adding 540, taking the remainder and subtracting 180 folds the change into -180 to 180,
        // so a move from 350 to 20 degrees counts as +30, which must match z times speed within
        // half a degree.
        Assert.InRange((Angle() - before + 540) % 360 - 180 - turn.rotationAngle.z * turn.rotationSpeed, -0.5, 0.5);
    }
}
