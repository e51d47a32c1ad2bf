/*
 * Checks progress across runs and restarts: the daily reward, scores and leaderboards, the chain
 * of achievements, menu buttons, the promotion banner and the back key. Calling App.Start again
 * with the folder a first start returned clears every static field and reruns type initializers,
 * so saved PlayerPrefs and achievements are read back as a new process would read them. Runs end
 * through EndTheRun, which declines the offer to continue so the game-over handling runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ProgressTests
{
    /// <summary>
    /// Crashes, waits 150 frames, declines the offer by tapping and gives the game-over screens 70
    /// frames.
    /// </summary>
    static void EndTheRun()
    {
        App.Crash();
        App.Run("frames 150", "tap nothanks", "frames 70");
    }

    [Fact]
    public void TheDailyRewardWaitsOnTheFirstStartOfADay()
    {
        string folder = App.Start();
        Assert.True(App.Game.dailyRewardsDialog.gameObject.activeSelf);
        App.Run("tap play", "frames 30");
        // While the daily reward dialog is open, tapping play leaves the runner at its starting z
        // of -20.
        Assert.Equal(-20, App.Runner.position.z);
        App.Run("tap dailyreward", "frames 30");
        Assert.False(App.Game.dailyRewardsDialog.gameObject.activeSelf);
        Assert.Equal(10, SSCloud.Instance.GetInt("Diamonds"));
        Assert.True(App.Runner.position.z > -20);

        // The same folder is reused, so the saved reward day is read back and the dialog stays
        // closed; a stored date of yesterday makes the player eligible again.
        App.Start(folder);
        Assert.False(App.Game.dailyRewardsDialog.gameObject.activeSelf);
        PlayerPrefs.SetString("DailyRewardDay", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        Assert.True(DailyRewardsDialog.IsEligibleForDailyReward());
    }

    [Fact]
    public void ARunsEndStoresAndPostsTheScoreAndRewardsTheAchievementReached()
    {
        string folder = App.Start();
        App.Run("tap dailyreward", "tap play");
        Assert.Equal("Play your first game", App.Game.achievementDialog.titleText.text);
        App.PlaceAhead("ScorePoint");
        // Twelve frames carry the runner through the score point placed 1.5 units ahead, for a
        // score of 1.
        App.Run("frames 12");
        EndTheRun();

        Assert.Equal(1, PlayerPrefs.GetInt("score"));
        Assert.Equal(1, Social.scores["HighScoreID"]);
        Assert.True(App.Game.gameOverMenu.activeSelf);
        Assert.True(App.Game.achievementDialog.gameObject.activeSelf && App.Game.achievementDialog.checkMark.activeSelf);
        Assert.True(App.Game.diamondsDialog.activeSelf);
        // 10 from the daily reward plus 5 for the first-game achievement.
        Assert.Equal(10 + 5, SSCloud.Instance.GetInt("Diamonds"));
        Assert.Equal(new[] { "achievement_first_game" }, Social.achievements);

        App.Start(folder);
        App.Run("tap play");
        Assert.Equal("Jump on 2 springs in a game", App.Game.achievementDialog.titleText.text);
    }

    [Theory]
    [InlineData(1, "Spring")]
    [InlineData(2, "Spring")]
    [InlineData(3, "Modak")]
    [InlineData(4, "Target")]
    public void EachKindOfGoalIsCheckedAgainstItsOwnCount(int current, string pickup)
    {
        App.Start();
        // Completing the first current achievements makes the one at index current the goal: 1
        // gives the two-springs goal, 2 the score goal.
        SSAchievements.Instance.achievements.Take(current).ToList().ForEach(a => a.SetCompleted());
        SSAchievement achievement = SSAchievements.Instance.GetCurrentAchievement();
        // Score x5: each spring is worth 15, so two reach the score goal of 25.
        SSCloud.Instance.SetInt("LevelScoreMultiplier", 5);
        App.Run("tap dailyreward", "tap play");
        // One pickup falls short of every goal; three more in the next run reach it.
        for (int i = 0; i < 4; i++)
        {
            App.PlaceAhead(pickup);
            // 150 frames let the runner pass each pickup before the next one is placed.
            App.Run("frames 150");
            if (i == 0)
            {
                EndTheRun();
                Assert.False(achievement.IsCompleted());
                App.Run("tap menu", "frames 1", "tap play");
            }
        }
        EndTheRun();
        Assert.True(achievement.IsCompleted());
    }

    [Fact]
    public void CompletedAchievementsStayDoneAndNoneIsCurrentOnceAllAre()
    {
        string folder = App.Start();
        SSAchievements.Instance.achievements[0].SetCompleted();
        // The restart shows that completion is saved: the two-springs goal is now current.
        App.Start(folder);
        Assert.Equal("achievement_springs_2", SSAchievements.Instance.GetCurrentAchievement().globalid);
        SSAchievements.Instance.achievements.ForEach(a => a.SetCompleted());
        Assert.Null(SSAchievements.Instance.GetCurrentAchievement());
    }

    [Fact]
    public void MenuButtonsReachTheStoreTheSharingTheGameServicesAndThePanels()
    {
        App.Start();
        App.Run("tap dailyreward", "tap rate");
        Assert.Equal("market://details?id=com.example.runner", Application.lastOpenedURL);
        App.Run("tap share");
        Assert.Contains("https://play.google.com/store/apps/details?id=com.example.runner", AndroidDevice.startedActivities.Single().values);
        App.Run("tap achievements", "tap highscore");
        Assert.True(App.Logged("Game services: achievements") && App.Logged("Game services: leaderboards"));
        App.Run("tap facebook");
        Assert.StartsWith("https://facebook.com/", Application.lastOpenedURL);
        App.Run("install com.facebook.katana", "tap facebook");
        Assert.StartsWith("fb://page/", Application.lastOpenedURL);

        foreach (string panel in new[] { "settings", "upgrades" })
        {
            App.Run("tap " + panel);
            // Each panel pauses the game while open; its close button must unpause the game and
            // hide both panels.
            Assert.True(App.Game.paused);
            App.Run("tap " + panel + "close");
            Assert.False(App.Game.paused || App.Game.settingsGO.activeSelf || App.Game.upgradesDialog.activeSelf);
        }
        App.Run("tap characters");
        Assert.True(App.Game.loadingGO.activeSelf);
        // The scene name changes only after one more frame, since SceneManager.LoadScene just
        // records the pending scene.
        App.Run("frames 1");
        Assert.Equal("CharSelection", Engine.sceneName);
    }

    [Fact]
    public void ThePromotionBannerShowsTheFirstCachedAppNotInstalled()
    {
        string folder = Directory.CreateTempSubdirectory("runner").FullName;
        File.WriteAllText(Path.Combine(folder, "shivabicycleracing.jpg"), "jpeg");
        File.WriteAllText(Path.Combine(folder, "shivabicycleblast.jpg"), "jpeg");
        string[] apps = { "com.zenlaro.solvino.bicycleracing", "com.zenlaro.solvino.bicycle.blast" };
        for (int installed = 0; installed <= 2; installed++)
        {
            // Setup installs the first installed packages before the game starts; with 1, the
            // racing app is installed, so the banner must show the blast image and link to the
            // second package, and with 2 no banner exists.
            App.Start(folder, () => AndroidDevice.installedPackages.UnionWith(apps.Take(installed)));
            PromotionNews banner = Object.FindObjectOfType<PromotionNews>();
            Assert.Equal(installed < 2, banner != null);
            if (banner == null) break;
            Assert.Equal(installed == 0 ? "shivabicycleracing.jpg" : "shivabicycleblast.jpg", banner.image.sprite.texture.name);
            App.Run("tap promo");
            Assert.Equal("https://play.google.com/store/apps/details?id=" + apps[installed], Application.lastOpenedURL);
        }
    }

    [Fact]
    public void TheBackKeyOnTheTrackAsksBeforeQuitting()
    {
        App.Start();
        App.Run("tap dailyreward", "tap play", "key escape");
        Assert.True(App.Game.quitDialogGO.activeSelf);
        float z = App.Runner.position.z;
        App.Run("frames 30");
        // The quit dialog pauses the run, so 30 frames leave z unchanged.
        Assert.Equal(z, App.Runner.position.z);
        App.Run("tap quitcancel", "frames 30");
        Assert.True(App.Runner.position.z > z);
        App.Run("key escape", "tap quitok");
        Assert.True(AndroidDevice.inBackground);
        Assert.Equal(1, Time.timeScale);
    }
}
