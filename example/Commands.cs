// What Unity's player loop and the phone's touch screen do for the scene: the frames at 60 a second,
// and the player's input, one command a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Turns host text into scene input: Start runs once, then Run takes one line at a time. Every
/// command that has to wait steps Engine.Frame itself, so nothing moves between commands.
/// </summary>
public static class Commands
{
    /// <summary>
    /// The controller is looked up afresh on every use, so after a scene load it finds the new one.
    /// It is null while the scene has none, which is why callers test it with ?. or != null.
    /// </summary>
    static GameController Game => Object.FindObjectOfType<GameController>();

    public static void Start(string dataFolder)
    {
        // This is set before the scene loads, so anything that reads persistentDataPath gets the
        // host's folder. One such reader is FirebaseRemoteConfig.FetchAsync, which looks for
        // remote-config.txt there.
        Application.persistentDataPath = dataFolder;
        // The builder must be registered under "GamePlay" before LoadScene asks for that name.
        Engine.RegisterScene("GamePlay", GamePlayScene.Build);
        SceneManager.LoadScene("GamePlay");
        // The first frame is up before the player can touch anything.
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Run(string line)
    {
        // The line splits into at most two parts, the command word and the rest. For example,
        // "type  Ann Lee" gives "type" and " Ann Lee", and the Trim below makes the argument "Ann
        // Lee", so names with spaces survive.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // A case whose when-guard fails falls through to default. So "frames abc", "sound loud" or
        // "tap" with no controller all print "Can't do that now".
        switch (words[0])
        {
            // A zero or negative count parses but steps no frames, because the loop in Frames
            // never runs.
            case "frames" when int.TryParse(arg, out int count):
                Frames(count);
                break;
            case "tap":
                Tap(arg);
                break;
            // The text goes straight into the field without a frame. The dialog acts on it only
            // when "nameok" is tapped.
            case "type" when Shown(Game?.typeYourNameDialogGO):
                Game.typeYourNameDialogGO.GetComponent<TypeYourNameDialog>().nameField.text = arg;
                break;
            case "key" when arg == "escape":
                // The queued key is acted on in the frame stepped right after it.
                Input.Queue(KeyCode.Escape);
                Frames(1);
                break;
            // InvariantCulture makes "-1.5" parse with a dot whatever the host's locale is.
            case "drag" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float dx):
                Drag(dx);
                break;
            // Sound and sfx only work while the settings panel is active in the hierarchy.
            case "sound" when (arg == "on" || arg == "off") && Shown(Game?.settingsGO):
                Game.settingsGO.GetComponent<SoundManager>().SoundToggleAction(arg == "on");
                break;
            case "sfx" when (arg == "on" || arg == "off") && Shown(Game?.settingsGO):
                Game.settingsGO.GetComponent<SoundManager>().SoundSFXToggleAction(arg == "on");
                break;
            case "install" when arg.Length > 0:
                AndroidDevice.installedPackages.Add(arg);
                break;
            case "opponent" when arg == "join":
                RoomServer.OpponentJoins("Opponent");
                break;
            // The RPC is sent inside the guard itself, so the body is empty. When there is no
            // controller, or OpponentRpc returns false because no opponent shares the room, the
            // line falls to default.
            case "opponent" when arg == "ends" && Game != null && RoomServer.OpponentRpc(Game.multiplayerServicesGO.GetComponent<PhotonView>().ViewID, "OtherRacerEnded"):
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Can't do that now: " + line);
                break;
        }
    }

    /// <summary>
    /// activeInHierarchy makes a panel under an inactive parent count as hidden.
    /// </summary>
    static bool Shown(GameObject panel) => panel != null && panel.activeInHierarchy;

    // A finger down at the middle of the screen, moved sideways, lifted: a frame each.
    static void Drag(float dx)
    {
        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
        {
            // Began is at the screen's centre, while Moved and Ended are offset by dx. For
            // example, with a width of 1080 and dx -200, Began is at x 540 and the other two are
            // at x 340.
            float x = Screen.width / 2f + (phase == TouchPhase.Began ? 0 : dx);
            Input.Queue(new Touch { phase = phase, position = new Vector2(x, Screen.height / 2f) });
        }
        Frames(3);
    }

    // Each button calls what the scene wires it to, and works only while its panel is shown.
    static void Tap(string button)
    {
        GameController game = Game;
        // The map is rebuilt on every tap from the current controller. With no controller it stays
        // empty, so every name reports "No button".
        var buttons = new Dictionary<string, (GameObject[] panels, Action action)>();
        if (game != null)
        {
            GameObject[] menus = { game.gameStartMenu, game.gameStartMenu2 };
            PauseDialog pause = game.pauseDialog.GetComponent<PauseDialog>();
            RewardedDialog rewarded = game.rewardedDialog.GetComponent<RewardedDialog>();
            QuitAppScreenController quit = game.quitDialogGO.GetComponent<QuitAppScreenController>();
            PromotionNews promotion = Object.FindObjectOfType<PromotionNews>();
            buttons["play"] = (menus, game.PlayAction);
            buttons["multiplayer"] = (menus, game.MultiplayerPlayAction2);
            buttons["settings"] = (menus, game.SettingsAction);
            buttons["rate"] = (menus, game.RateAction);
            buttons["upgrades"] = (menus, game.UpdatesAction);
            buttons["share"] = (menus, game.ShareAction);
            buttons["achievements"] = (menus, game.AchievementsAction);
            buttons["highscore"] = (menus, game.HighScoreAction);
            buttons["characters"] = (menus, game.CharactersAction);
            buttons["facebook"] = (menus, game.FacebookAction);
            buttons["pause"] = (new[] { game.pauseButton }, game.PauseButtonAction);
            buttons["continue"] = (new[] { game.pauseDialog }, pause.ContinueAction);
            // The menu button works while any one of the pause dialog or the three game-over
            // panels is shown.
            buttons["menu"] = (new[] { game.pauseDialog, game.gameOverMenu, game.gameOverWon, game.gameOverLost }, pause.MenuAction);
            buttons["watchad"] = (new[] { game.rewardedDialog }, rewarded.PlayRewardedVideoAction);
            buttons["nothanks"] = (new[] { game.rewardedDialog }, rewarded.NoThanksAction);
            buttons["quitcancel"] = (new[] { game.quitDialogGO }, quit.CancelButtonAction);
            buttons["quitok"] = (new[] { game.quitDialogGO }, quit.QuitButtonAction);
            // If there is no PromotionNews, its panel entry is null, Shown(null) is false and the
            // tap is reported as not shown. The lambda means OpenNews is only reached when a
            // banner exists.
            buttons["promo"] = (new[] { promotion?.gameObject }, () => promotion.OpenNews());
            buttons["dailyreward"] = (new[] { game.dailyRewardsDialog.gameObject }, game.dailyRewardsDialog.CollectAction);
            buttons["nameok"] = (new[] { game.typeYourNameDialogGO }, game.typeYourNameDialogGO.GetComponent<TypeYourNameDialog>().OkAction);
            buttons["settingsclose"] = (new[] { game.settingsGO }, () => Close(game.settingsGO));
            buttons["upgradesclose"] = (new[] { game.upgradesDialog }, () => Close(game.upgradesDialog));
        }
        // Unknown names are reported first. Otherwise one shown panel out of the entry's list is
        // enough to run the action.
        if (!buttons.TryGetValue(button, out var wiring)) Console.WriteLine("No button " + button + " in this scene");
        else if (!wiring.panels.Any(Shown)) Console.WriteLine("The " + button + " button is not shown");
        else wiring.action();
    }

    /// <summary>
    /// This serves the settings and upgrades close buttons. It resumes through ContinueFromPaused
    /// before hiding the panel.
    /// </summary>
    static void Close(GameObject panel)
    {
        Game.ContinueFromPaused();
        panel.SetActive(false);
    }

    static void Show()
    {
        Console.WriteLine("scene: " + Engine.sceneName + "  time scale: " + Time.timeScale);
        GameController game = Game;
        if (game != null)
        {
            MyPlayer runner = Object.FindObjectOfType<MyPlayer>();
            // The Unity object test is false when no MyPlayer is found, and then the position part
            // is left empty.
            string position = runner ? $"  runner x: {runner.transform.position.x:F2} z: {runner.transform.position.z:F2}" : "";
            Console.WriteLine($"score: {game.scoreText.text}  speed: {game.speed:F2}{position}");
            // The panels are read from the pause button's parent, the canvas GamePlayScene.Build
            // puts them under. activeSelf lists each one by its own flag.
            Transform canvas = game.pauseButton.transform.parent;
            var shown = Enumerable.Range(0, canvas.childCount).Select(canvas.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name);
            Console.WriteLine("shown: " + string.Join(", ", shown));
        }
        GameObject music = GameObject.Find("BGAudioSourceGO");
        // The music is reported as playing only if an object named BGAudioSourceGO exists and its
        // AudioSource is playing.
        Console.WriteLine("music: " + (music != null && music.GetComponent<AudioSource>().isPlaying ? "playing " + music.GetComponent<AudioSource>().clip.name : "off"));
        SSCloud cloud = SSCloud.Instance;
        Console.WriteLine($"diamonds: {cloud.GetInt("Diamonds")}  wins: {cloud.GetInt("MultiplayerWins")}  losses: {cloud.GetInt("MultiplayerLost")}  last URL: {Application.lastOpenedURL ?? "none"}");
    }
}
