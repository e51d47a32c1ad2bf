/*
 * Checks single-player behaviour through the same App harness: scene setup, steering and speed,
 * tile recycling, scoring, crashes, pause, audio settings, the object pool, tile pattern
 * generation and one-time event logging. Tests drive the game with scripted commands and frame
 * counts, then read state back from GameController, pooled objects, PlayerPrefs and the cloud
 * store. Some restart on the folder returned by App.Start to check what survives a relaunch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class RunTests
{
    /// <summary>
    /// True only while the background music object exists and its AudioSource is playing; a missing
    /// object counts as silent.
    /// </summary>
    static bool MusicPlaying => GameObject.Find("BGAudioSourceGO")?.GetComponent<AudioSource>().isPlaying == true;

    [Fact]
    public void SceneStartLaysFiveTilesOfOneThemePlaysMusicAndShowsTheFullMenuOnce()
    {
        App.Start();
        GameController game = App.Game;
        // Five tiles, 32 units apart, starting at z = 4.
        Assert.Equal(new float[] { 4, 36, 68, 100, 132 }, game.activeWorldTiles.Select(t => t.position.z));
        Assert.Single(game.activeWorldTiles.Select(t => t.GetComponent<WorldTile>().type).Distinct());
        Assert.Contains(game.activeWorldTiles, t => t.GetComponent<WorldTile>().obstacles.Any(o => o.gameObject.activeSelf));
        Assert.True(MusicPlaying);
        Assert.True(game.gameStartMenu.activeSelf && !game.gameStartMenu2.activeSelf);

        // Another scene, as character selection would, loads GamePlay again: the short menu, or a run for Mode 1.
        App.Run("tap dailyreward");
        SceneManager.LoadScene("GamePlay");
        App.Run("frames 1");
        Assert.True(App.Game.gameStartMenu2.activeSelf && !App.Game.gameStartMenu.activeSelf);
        PlayerPrefs.SetInt("Mode", 1);
        SceneManager.LoadScene("GamePlay");
        App.Run("frames 1");
        Assert.NotNull(Object.FindObjectOfType<MyPlayer>());
        Assert.Equal(0, PlayerPrefs.GetInt("Mode"));
        // Across three loads of the scene, the sign-in to game services is logged only once.
        Assert.Single(App.Output.ToString().Split('\n'), l => l == "Game services: signed in");
    }

    [Fact]
    public void TheRunnerSpeedsUpSteersWithinTheTrackRecyclesTilesAndTheCameraFollows()
    {
        App.Start();
        App.Run("tap dailyreward", "tap play", "drag 200");
        // A 200-pixel drag moves 200 * 100 / 1920 * 0.2 ≈ 2.08 units; a second one would reach
        // about 4.17, but it is clamped at the track edge of 2.7.
        Assert.Equal(200 * 100 / 1920f * 0.2f, App.Runner.position.x, 3);
        App.Run("drag 200");
        Assert.Equal(2.7f, App.Runner.position.x, 3);
        App.Run("drag -1000");
        Assert.Equal(-2.7f, App.Runner.position.x, 3);
        // 259.2 * 100 / 1920 * 0.2 = 2.7, which brings the runner from the left edge back to x =
        // 0.
        App.Run("drag 259.2");
        Transform first = App.Game.activeWorldTiles[0];
        float z = App.Runner.position.z;

        App.Run("frames 600");
        // In 600 frames the runner covers 80 to 100 units while the speed climbs to about 9.
        Assert.InRange(App.Runner.position.z, z + 80, z + 100);
        Assert.InRange(App.Game.speed, 8.9f, 9.1f);
        // The first tile, once at z = 4, has been recycled once to 4 + 32 * 5 = 164, the slot
        // after the last of the original five.
        Assert.Equal(4 + 32 * 5, first.position.z);
        // The front tile is always the one under the runner, and the five tiles stay 32 apart.
        Assert.InRange(App.Game.activeWorldTiles[0].position.z, App.Runner.position.z - 32, App.Runner.position.z);
        Assert.Equal(new float[] { 32, 32, 32, 32 }, App.Game.activeWorldTiles.Zip(App.Game.activeWorldTiles.Skip(1), (a, b) => b.position.z - a.position.z));
        Assert.InRange(Camera.main.transform.position.z, App.Runner.position.z - 8, App.Runner.position.z - 5);

        // Obstacle type 1 with pattern 17 starts at x = -2.5, is near 0.5 after 60 frames, and has
        // turned back by 120 frames.
        Obstacle sweeper = Object.FindObjectOfType<ObjectPooler>().GetObstacle(1);
        sweeper.gameObject.SetActive(true);
        sweeper.SetPattern(17);
        Assert.Equal(-2.5f, sweeper.transform.position.x);
        App.Run("frames 60");
        Assert.Equal(0.5f, sweeper.transform.position.x, 1);
        App.Run("frames 60");
        Assert.Equal(-1, sweeper.moveDirection);
    }

    [Fact]
    public void ScorePointsDiamondsAndSpringsAddTheirShare()
    {
        string folder = App.Start();
        // With a multiplier of 2, a single score point shows as 2.
        SSCloud.Instance.SetInt("LevelScoreMultiplier", 2);
        App.Run("tap dailyreward", "tap play");
        int diamonds = SSCloud.Instance.GetInt("Diamonds");

        App.PlaceAhead("ScorePoint");
        App.Run("frames 12");
        Assert.Equal("2", App.Game.scoreText.text);

        GameObject diamond = App.PlaceAhead("Modak");
        App.Run("frames 12");
        Assert.False(diamond.activeSelf);
        Assert.Equal(diamonds + 1, SSCloud.Instance.GetInt("Diamonds"));
        Assert.True(App.Game.diamondsDialog.activeSelf);

        App.PlaceAhead("Target");
        App.Run("frames 12");
        App.PlaceAhead("Spring");
        App.Run("frames 30");
        // The score point's 2, plus (3 + 3 * 1) * 2 = 12 from the target and the spring, gives 14;
        // the spring also lifts the runner above y = 1.
        Assert.Equal((2 + (3 + 3 * 1) * 2).ToString(), App.Game.scoreText.text);
        Assert.True(App.Runner.position.y > 1);

        // Relaunching on the same folder shows that the diamond count was saved.
        App.Start(folder);
        Assert.Equal(diamonds + 1, SSCloud.Instance.GetInt("Diamonds"));
    }

    [Fact]
    public void ACollectedDiamondIsNotPlacedOnANewTileWhileItsOwnTileIsActive()
    {
        App.Start();
        App.Run("tap dailyreward", "tap play", "drag 0");
        int diamonds = SSCloud.Instance.GetInt("Diamonds");
        // Gathers every diamond listed by the active tiles, so a duplicate entry means one diamond
        // is placed on two tiles.
        List<GameObject> Listed() => App.Game.activeWorldTiles.SelectMany(t => t.GetComponent<WorldTile>().modaks).ToList();
        List<GameObject> collected = Listed();
        foreach (GameObject diamond in collected)
        {
            // Placing each diamond 1.5 units ahead lets the runner collect it within 12 frames.
            diamond.transform.position = App.Runner.position + new Vector3(0, 0, 1.5f);
            App.Run("frames 12");
        }
        Assert.Equal(diamonds + collected.Count, SSCloud.Instance.GetInt("Diamonds"));

        App.Run("frames 600");
        // After 600 frames of recycling, no diamond appears on two active tiles at once.
        Assert.Equal(Listed().Count, Listed().Distinct().Count());
    }

    [Fact]
    public void RunningIntoAnObstacleEndsTheRun()
    {
        App.Start();
        App.Run("tap dailyreward", "tap play");
        App.Crash();
        Assert.True(App.Game.boomParticle.isPlaying);
        Assert.Equal(1, App.Runner.GetComponentInChildren<Animator>().GetInteger("state"));
        Assert.True(App.Runner.GetComponent<MyPlayer>().headParticle.activeSelf);
        Assert.False(MusicPlaying);
        // The runner stays where it crashed, and 150 frames later the rewarded dialog is offered.
        float z = App.Runner.position.z;
        App.Run("frames 150");
        Assert.Equal(z, App.Runner.position.z);
        Assert.True(App.Game.rewardedDialog.activeSelf);
    }

    [Fact]
    public void PauseHoldsTheRunUntilContinueOrTheBackKeyAndMenuGoesBackToTheStartMenu()
    {
        App.Start();
        App.Run("tap dailyreward", "tap play", "frames 30", "tap pause");
        Assert.True(App.Game.pauseDialog.activeSelf);
        // A time scale of 0 freezes movement, so z is unchanged 30 frames later.
        Assert.Equal(0, Time.timeScale);
        float z = App.Runner.position.z;
        App.Run("frames 30");
        Assert.Equal(z, App.Runner.position.z);

        App.Run("tap continue", "frames 30");
        Assert.True(App.Runner.position.z > z);
        // The back key closes the pause dialog and restores time without opening the quit dialog.
        App.Run("tap pause", "key escape");
        Assert.False(App.Game.pauseDialog.activeSelf);
        Assert.False(App.Game.quitDialogGO.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // Choosing menu from the pause dialog removes the runner and restores a time scale of 1.
        App.Run("tap pause", "tap menu", "frames 1");
        Assert.Null(Object.FindObjectOfType<MyPlayer>());
        Assert.True(App.Game.gameStartMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SoundTogglesStartAndStopTheMusicAndSfxSilencesTheEffects()
    {
        App.Start();
        App.Run("tap dailyreward", "tap settings", "sound off");
        Assert.False(MusicPlaying);
        App.Run("sound on");
        Assert.True(MusicPlaying);

        App.Run("sfx off", "tap settingsclose");
        // Clearing the last one-shot clip lets a null afterwards prove that no effect was played.
        AudioSource.lastOneShot = null;
        App.Run("tap rate");
        Assert.Null(AudioSource.lastOneShot);
        Assert.True(MusicPlaying);
        App.Run("tap settings", "sfx on", "tap settingsclose", "tap rate");
        Assert.Equal(AudioManager.Instance.m_button1AudioClip, AudioSource.lastOneShot);
        // Stopping the hover board flight plays the landing clip within four frames.
        AudioManager.Instance.StopHoverBoardFlyAudioClip();
        App.Run("frames 4");
        Assert.Equal(AudioManager.Instance.m_hoverBoardLandedAudioClip, AudioSource.lastOneShot);
    }

    [Fact]
    public void IncreaseAndDecreaseSpeedStepByFiveAndSlowingStopsAtTheStartSpeed()
    {
        App.Start();
        GameController game = App.Game;
        // Each step is 5: 10 rises to 15 and falls back to 10, and the next decrease stops at
        // startSpeed.
        game.speed = 10;
        game.IncreaseSpeed();
        Assert.Equal(15, game.speed);
        game.DecreaseSpeed();
        Assert.Equal(10, game.speed);
        game.DecreaseSpeed();
        Assert.Equal(game.startSpeed, game.speed);
    }

    [Fact]
    public void ThePoolFindsFreeObjectsByTagAndObstacleTypeAndGrows()
    {
        App.Start();
        ObjectPooler pool = Object.FindObjectOfType<ObjectPooler>();
        // Types 0 and 9 have no pooled obstacle and give null; type 5 is the spring.
        Assert.Null(pool.GetObstacle(0));
        Assert.Null(pool.GetObstacle(9));
        Obstacle spring = pool.GetObstacle(5);
        Assert.Equal(("Spring", Obstacle.Type.type5), (spring.tag, spring.type));

        var taken = new List<GameObject>();
        // Each object is activated before the next request, so the pool must return twelve
        // different inactive objects.
        for (int i = 0; i < 12; i++)
        {
            GameObject scorePoint = pool.GetPooledObject("ScorePoint");
            Assert.Equal("ScorePoint", scorePoint.tag);
            Assert.False(scorePoint.activeSelf);
            scorePoint.SetActive(true);
            taken.Add(scorePoint);
        }
        Assert.Equal(12, taken.Distinct().Count());
    }

    [Fact]
    public void TilePatternsComeInPairsAndTheFileGivesBothRacersOneOrder()
    {
        App.Start();
        TilePatterns patterns = App.Game.GetComponent<TilePatterns>();
        // With true, the values come in pairs: the first from 0 to 6, the second from 3 to 8.
        patterns.SetNewPattern(true);
        for (int i = 0; i < 100; i++)
        {
            Assert.InRange(patterns.GetNextTilePattern(), 0, 6);
            Assert.InRange(patterns.GetNextTilePattern(), 3, 8);
        }
        patterns.SetNewPattern(false);
        // With false, every second value is a placement from 0 to 32, and some go above the paired
        // range's top of 8.
        int[] placements = Enumerable.Range(0, 200).Select(_ => patterns.GetNextTilePattern()).Where((_, i) => i % 2 == 1).ToArray();
        Assert.All(placements, p => Assert.InRange(p, 0, 32));
        Assert.Contains(placements, p => p > 8);

        int[] file = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "TilePatterns.txt")).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        var racers = new[] { patterns, new GameObject().AddComponent<TilePatterns>() };
        foreach (TilePatterns racer in racers)
        {
            // Reading from the file, both racers get the file's numbers in order, then wrap around
            // and repeat its first four.
            racer.loadFromFile = true;
            racer.SetNewPattern(false);
            Assert.Equal(file.Concat(file.Take(4)), Enumerable.Range(0, file.Length + 4).Select(_ => racer.GetNextTilePattern()));
        }
    }

    [Fact]
    public void NewUserIsLoggedOncePerInstall()
    {
        string folder = App.Start();
        // The first launch logs the new-user event; a relaunch on the same folder waits until the
        // service is available, plus two frames, and logs nothing.
        App.Until(() => App.Logged("Firebase: NewUser"));
        App.Start(folder);
        App.Until(() => GameSettings.firebaseAvailable);
        App.Run("frames 2");
        Assert.False(App.Logged("Firebase: NewUser"));
    }
}
