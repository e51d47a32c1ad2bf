// The GamePlay scene as Unity's scene file would hold it: its objects, components and inspector
// wiring, and the prefabs it refers to. Clips and art are blank placeholders.
using System.Reflection;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in code. Commands.Start registers Build and it runs when "GamePlay"
/// loads.
/// </summary>
public static class GamePlayScene
{
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        // The tag is set in the initializer, before the parent and active state are applied.
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each item is a trigger box standing on its own base. The centre sits at half the height, so
    /// an obstacle 2 high spans y 0 to 2. A type of 0 (Modak, ScorePoint) gets no Obstacle
    /// component.
    /// </summary>
    static GameObject Item(string name, string tag, Vector3 size, int obstacleType = 0)
    {
        GameObject go = Make(name, tag: tag);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        box.center = new Vector3(0, size.y / 2, 0);
        // A positive type is cast straight to Obstacle.Type: 1 to 4 for obstacles, 5 for Spring, 6
        // for Target.
        if (obstacleType > 0) go.AddComponent<Obstacle>().type = (Obstacle.Type)obstacleType;
        return Engine.Prefab(go);
    }

    public static void Build()
    {
        GameObject camera = Make("Main Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0, 4, -25);
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.yDistance = 4;
        follow.speed = 5;

        AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
        // Every public AudioClip field of AudioManager gets a blank clip named after the field.
        // That way, a sound that is played shows by name which field it came from.
        foreach (FieldInfo field in typeof(AudioManager).GetFields())
            if (field.FieldType == typeof(AudioClip)) field.SetValue(audio, new AudioClip { name = field.Name });
        Make("RemoteConfig").AddComponent<RemoteConfig>();
        Make("Ads").AddComponent<Ads>();
        Make("GameServices").AddComponent<SSGameServices>();

        // The services object starts inactive. Its ViewID of 1 is read back by Commands for
        // "opponent ends".
        GameObject services = Make("MultiplayerServices", active: false);
        services.AddComponent<PhotonView>().ViewID = 1;
        services.AddComponent<SSPUNMultiplayerServices>();

        var pooler = Make("ObjectPooler").AddComponent<ObjectPooler>();
        // The pooler's list ends up as Obstacle1 to Obstacle4, then Spring, Target, Modak and
        // ScorePoint, in that order.
        for (int type = 1; type <= 4; type++) pooler.prefabs.Add(Item("Obstacle" + type, "Obstacle", new Vector3(1, 2, 0.5f), type));
        pooler.prefabs.Add(Item("Spring", "Spring", new Vector3(1, 0.3f, 1), 5));
        pooler.prefabs.Add(Item("Target", "Target", new Vector3(1.5f, 0.1f, 1.5f), 6));
        pooler.prefabs.Add(Item("Modak", "Modak", new Vector3(0.5f, 0.5f, 0.5f)));
        pooler.prefabs.Add(Item("ScorePoint", "ScorePoint", new Vector3(6, 2, 0.2f)));

        GameObject controller = Make("GameController");
        GameController game = controller.AddComponent<GameController>();
        controller.AddComponent<TilePatterns>();
        game.pooler = pooler;
        game.startSpeed = 8;
        game.maxSpeed = 30;
        // There are 25 tiles, five per theme, named like "World3Tile2". Only theme 1's tiles start
        // active, and each tile's WorldTile.Type is its theme number.
        var themes = new[] { game.world1Tiles, game.world2Tiles, game.world3Tiles, game.world4Tiles, game.world5Tiles };
        for (int theme = 1; theme <= 5; theme++)
        {
            for (int i = 1; i <= 5; i++)
            {
                GameObject tile = Make("World" + theme + "Tile" + i, active: theme == 1);
                tile.AddComponent<WorldTile>().type = (WorldTile.Type)theme;
                themes[theme - 1].Add(tile.transform);
            }
        }

        GameObject runner = Make("Runner");
        BoxCollider body = runner.AddComponent<BoxCollider>();
        body.size = new Vector3(0.6f, 1.8f, 0.6f);
        // A centre at 0.9, half the 1.8 height, makes the body box run from the runner's feet to
        // 1.8.
        body.center = new Vector3(0, 0.9f, 0);
        // The body box and the MyPlayer script are made disabled.
        body.enabled = false;
        runner.AddComponent<PhotonView>();
        MyPlayer myPlayer = runner.AddComponent<MyPlayer>();
        myPlayer.enabled = false;
        Make("Model", runner.transform).AddComponent<Animator>();
        myPlayer.headParticle = Make("HeadParticle", runner.transform, active: false);
        runner.AddComponent<MyPlayerExtra>().username = Make("NameLabel", runner.transform).AddComponent<TextMeshPro>();
        // The players list gets what Engine.Prefab returns. RoomServer.prefabs keeps the runner
        // object itself under "Runner", the name PhotonNetwork.Instantiate looks up.
        game.players.Add(Engine.Prefab(runner));
        RoomServer.prefabs[runner.name] = runner;

        game.steppedParticle = Make("SteppedParticle").AddComponent<ParticleSystem>();
        game.targetParticle = Make("TargetParticle").AddComponent<ParticleSystem>();
        game.boomParticle = Make("BoomParticle").AddComponent<ParticleSystem>();
        game.diamondParticle = Make("DiamondParticle").AddComponent<ParticleSystem>();
        game.textMesh = Make("ScorePopup").AddComponent<TextMeshPro>();
        game.textGO = game.textMesh.transform;

        Transform canvas = Make("Canvas").transform;
        // Panels hang under the canvas and start inactive. So Commands.Show lists them only once
        // shown, and Tap refuses their buttons until then.
        GameObject Panel(string name) => Make(name, canvas, false);
        game.gameStartMenu = Panel("StartMenu");
        game.gameStartMenu2 = Panel("StartMenuShort");
        game.gameOverMenu = Panel("GameOverMenu");
        game.gameOverWon = Panel("WonMenu");
        game.gameOverLost = Panel("LostMenu");
        game.searchingOpponentDialog = Panel("SearchingOpponentDialog");
        game.pauseButton = Panel("PauseButton");
        game.scoreText = Panel("Score").AddComponent<TextMeshProUGUI>();
        game.loadingGO = Panel("Loading");
        game.upgradesDialog = Panel("UpgradesDialog");
        game.achievementsListDialog = Panel("AchievementsListDialog");
        game.gameServicesLoginDialog = Panel("GameServicesLoginDialog");
        game.howToPlayHelp = Panel("HowToPlayHelp");
        game.settingsGO = Panel("SettingsPanel");
        game.settingsGO.AddComponent<SoundManager>();
        game.quitDialogGO = Panel("QuitDialog");
        game.quitDialogGO.AddComponent<QuitAppScreenController>();
        game.pauseDialog = Panel("PauseDialog");
        game.pauseDialog.AddComponent<PauseDialog>();
        game.dailyRewardsDialog = Panel("DailyRewardsDialog").AddComponent<DailyRewardsDialog>();
        game.rewardedDialog = Panel("RewardedDialog");
        game.rewardedDialog.AddComponent<RewardedDialog>().fillImage = Make("Fill", game.rewardedDialog.transform).AddComponent<Image>();
        game.diamondsDialog = Panel("DiamondsDialog");
        game.diamondsDialog.AddComponent<DiamondsDialog>().countText = Make("Count", game.diamondsDialog.transform).AddComponent<TextMeshProUGUI>();
        game.achievementDialog = Panel("AchievementDialog").AddComponent<AchievementDialog>();
        game.achievementDialog.titleText = Make("Title", game.achievementDialog.transform).AddComponent<TextMeshProUGUI>();
        game.achievementDialog.checkMark = Make("CheckMark", game.achievementDialog.transform, false);
        game.typeYourNameDialogGO = Panel("TypeYourNameDialog");
        game.typeYourNameDialogGO.AddComponent<TypeYourNameDialog>().nameField = Make("NameField", game.typeYourNameDialogGO.transform).AddComponent<TMP_InputField>();
        game.multiplayerServicesGO = services;

        // The banner starts active, unlike the panels made through Panel.
        GameObject banner = Make("PromotionBanner", canvas);
        PromotionNews promotion = banner.AddComponent<PromotionNews>();
        promotion.image = banner.AddComponent<Image>();
        promotion.promoplacement = "menu";
    }
}
