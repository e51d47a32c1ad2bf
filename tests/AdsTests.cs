using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Crashes, then steps frames until the offer opens; App.Until fails the test if the offer is
    /// still closed after 500 frames.
    /// </summary>
    static void CrashIntoTheOffer()
    {
        App.Crash();
        App.Until(() => App.Game.rewardedDialog.activeSelf);
    }

    [Fact]
    public void ACrashWithAVideoReadyOffersToContinueForFiveSeconds()
    {
        App.Start();
        App.Run("tap dailyreward", "tap play");
        CrashIntoTheOffer();
        App.Run("frames 150");
        Assert.Equal(0.5f, App.Game.rewardedDialog.GetComponentInChildren<UnityEngine.UI.Image>().fillAmount, 2);
    }

    [Fact]
    public void WatchingTheVideoContinuesTheRunOnce()
    {
        App.Start();
        App.Run("tap dailyreward", "tap play", "drag 100");
        CrashIntoTheOffer();
        App.Run("tap watchad", "frames 20");
        Assert.True(App.Logged("## Reward event was called"));
        Assert.False(App.Game.rewardedDialog.activeSelf);
        Assert.Equal(0, App.Runner.position.x);
        // After the revive, the first two active tiles must carry no obstacles.
        Assert.Empty(App.Game.activeWorldTiles.Take(2).SelectMany(t => t.GetComponent<WorldTile>().obstacles));
        Assert.InRange(App.Game.speed, 8, 8.1f);
        Assert.True(GameObject.Find("BGAudioSourceGO").GetComponent<AudioSource>().isPlaying);
        float z = App.Runner.position.z;
        App.Run("frames 10");
        Assert.True(App.Runner.position.z > z);

        // A second crash in the same run brings no offer: 150 frames later the game-over menu
        // shows instead.
        App.Crash();
        App.Run("frames 150");
        Assert.False(App.Game.rewardedDialog.activeSelf);
        Assert.True(App.Game.gameOverMenu.activeSelf);
    }

    [Fact]
    public void TheResurrectUpgradeAllowsMoreRevives()
    {
        App.Start();
        // Set before play, so the run has two revives and the third crash must end it.
        SSCloud.Instance.SetInt("LevelResurrect", 2);
        App.Run("tap dailyreward", "tap play");
        for (int i = 0; i < 2; i++)
        {
            CrashIntoTheOffer();
            App.Run("tap watchad", "frames 20");
        }
        App.Crash();
        App.Run("frames 150");
        Assert.True(App.Game.gameOverMenu.activeSelf);
    }

    [Theory]
    [InlineData("tap nothanks")]
    [InlineData("frames 300")]
    [InlineData("key escape")]
    public void DecliningOrLettingTheOfferRunOutLeadsToTheGameOverMenu(string decline)
    {
        App.Start();
        App.Run("tap dailyreward", "tap play");
        CrashIntoTheOffer();
        App.Run(decline, "frames 20");
        Assert.False(App.Game.rewardedDialog.activeSelf);
        Assert.True(App.Game.gameOverMenu.activeSelf);
    }

    [Fact]
    public void InterstitialsAreAskedForEveryNthGameWithoutAWatchedVideo()
    {
        string folder = Directory.CreateTempSubdirectory("runner").FullName;
        File.WriteAllText(Path.Combine(folder, "remote-config.txt"), "interstitial_ads_interval=2\n");
        App.Start(folder);
        // The remote config reaches PlayerPrefs from other threads, so frames are stepped until
        // the interval shows.
        App.Until(() => PlayerPrefs.GetInt("interstitial_ads_interval") == 2);
        App.Run("tap dailyreward");
        int[] counts = new int[4];
        for (int game = 0; game < 4; game++)
        {
            App.Run("tap play");
            CrashIntoTheOffer();
            // Only the game at index 2 takes the video, which continues it, so that game needs a
            // second crash and 300 frames to reach the game-over menu.
            App.Run(game == 2 ? "tap watchad" : "tap nothanks", "frames 90");
            if (game == 2)
            {
                App.Crash();
                App.Run("frames 300");
            }
            counts[game] = GameSettings.adsCount;
            App.Run("tap menu", "frames 1");
        }
        // The second game hits the interval; YouAppi has no interstitial, so the count steps back and,
        // past the third game with its watched video, the fourth asks again.
        Assert.Equal(new[] { 1, 1, 1, 1 }, counts);
        Assert.Equal(2, App.Output.ToString().Split('\n').Count(l => l.StartsWith("YouAppi: IsInterstitialAvailable")));
    }

    [Fact]
    public void AFailedLoadHandsOnToTheNextNetworkAfterADelay()
    {
        App.Start(setup: () => YouAPPiSDK.Api.YouAppi.failLoads = true);
        Assert.True(App.Logged("## Failed loading rewarded video"));
        Assert.False(Ads.Instance.RewardedAdsAvailable());
        YouAPPiSDK.Api.YouAppi.failLoads = false;
        // The next network must take over between 290 and 310 frames after the failed load, and
        // its rewarded video must then be available.
        App.Run("frames 290");
        Assert.False(App.Logged("Ads: next ad network"));
        App.Run("frames 20");
        Assert.True(App.Logged("Ads: next ad network admob"));
        Assert.True(Ads.Instance.RewardedAdsAvailable());
    }
}
