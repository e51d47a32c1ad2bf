/*
 * Drives the two-racer mode through the App harness: the name prompt, matchmaking against a
 * scripted opponent, which side each racer starts on, winning, crashing and losing, and fetched
 * remote settings. Each test starts a fresh app, feeds it taps and frame counts through App.Run,
 * then checks dialogs, the runner's transform, stored preferences and the cloud counters.
 */
using System.IO;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Storing a name before startup skips the name dialog, so these tests go straight from the
    /// multiplayer tap to searching.
    /// </summary>
    static void StartNamed() => App.Start(setup: () => PlayerPrefs.SetString("PlayerName", "Ann"));

    [Fact]
    public void AFirstRaceAsksForANameBeforeSearching()
    {
        App.Start();
        App.Run("tap dailyreward", "tap multiplayer");
        Assert.True(App.Game.typeYourNameDialogGO.activeSelf);
        // An empty entry is refused, and the dialog stays open until a non-empty name is typed.
        App.Run("type", "tap nameok");
        Assert.True(App.Game.typeYourNameDialogGO.activeSelf);
        App.Run("type Ann", "tap nameok");
        Assert.False(App.Game.typeYourNameDialogGO.activeSelf);
        Assert.True(App.Game.searchingOpponentDialog.activeSelf);
        Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName"));
    }

    [Fact]
    public void TheRaceStartsWhenTheOpponentJoinsAndIsWonWhenItEnds()
    {
        StartNamed();
        App.Run("tap dailyreward", "opponent ends", "tap multiplayer", "frames 3", "opponent join", "frames 3");
        Assert.False(App.Game.searchingOpponentDialog.activeSelf);
        // The racer who was already searching when the opponent joined starts at x = -2; a racer
        // who joins a waiting opponent gets +2, as the next test shows.
        Assert.Equal(-2, App.Runner.position.x);
        Assert.Equal("Ann", App.Runner.GetComponent<MyPlayerExtra>().username.text);
        App.Run("frames 30");
        Assert.True(App.Runner.position.z > 0);

        // Once the opponent reports its end, 150 frames are enough for the result screen to appear
        // and for the win counter to go from zero to one.
        App.Run("opponent ends", "frames 150");
        Assert.True(App.Game.gameOverWon.activeSelf);
        Assert.Equal(1, SSCloud.Instance.GetInt("MultiplayerWins"));

        App.Run("tap menu", "frames 1");
        Assert.False(PhotonNetwork.IsConnected);
        Assert.True(App.Game.gameStartMenu.activeSelf);
    }

    [Fact]
    public void JoiningAnOpponentWhoWaitsPutsThisRacerOnTheRight()
    {
        StartNamed();
        App.Run("opponent join", "tap dailyreward", "tap multiplayer", "frames 5");
        Assert.Equal(2, App.Runner.position.x);
    }

    [Fact]
    public void ACrashInARaceLosesItAndTellsTheOtherRacer()
    {
        StartNamed();
        App.Run("tap dailyreward", "tap multiplayer", "frames 3", "opponent join", "frames 3");
        App.Crash();
        // The crash sends the opponent exactly one remote call and nothing else.
        Assert.Equal(new[] { "OtherRacerEnded" }, RoomServer.rpcsToOpponent);
        App.Run("frames 150");
        Assert.True(App.Game.gameOverLost.activeSelf);
        Assert.Equal(1, SSCloud.Instance.GetInt("MultiplayerLost"));
    }

    [Fact]
    public void FetchedRemoteConfigValuesReplaceTheSeededDefaults()
    {
        string folder = Directory.CreateTempSubdirectory("runner").FullName;
        // Only two keys are in the fetched file, so the other keys checked below must keep the
        // defaults seeded at startup.
        File.WriteAllText(Path.Combine(folder, "remote-config.txt"), "promotion_news1_string=https://example.com/app\nadnetwork_youappi_int=1\n");
        App.Start(folder);
        App.Until(() => PlayerPrefs.GetString("promotion_news1_string") == "https://example.com/app");
        Assert.Equal(1, PlayerPrefs.GetInt("adnetwork_youappi_int"));
        Assert.Equal("https://promo.example/gimages/shivabicycleblast.jpg", PlayerPrefs.GetString("promotion_news2_image_string"));
        Assert.Equal(3, PlayerPrefs.GetInt("interstitial_ads_interval"));
    }
}
