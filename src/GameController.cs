using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using System.Linq;
using Photon.Pun;
using GameAnalyticsSDK;

using Firebase;
using Firebase.Analytics;
using Firebase.RemoteConfig;


public class GameController : MonoBehaviour {
    Transform playerTrans;
    public List<GameObject> players = new List<GameObject>();
    public ObjectPooler pooler;
    /// <summary>
    /// Gap along z between consecutive world tiles, used by AddAtLast to place each new tile after
    /// the last active one.
    /// </summary>
    const float zDistanceBetween = 32;
    /// <summary>
    /// A tile is retired once the player is this far past it on z. With tiles 32 apart, the one
    /// behind the player is dropped as soon as the player reaches the next tile's z.
    /// </summary>
    const float zPosToRemove = 32;
    /// <summary>
    /// Offset on z from a tile's centre to each of its two obstacle rows, so a tile at z 36 gets
    /// obstacles at 28 and 44.
    /// </summary>
    const float zDistanceBetweenTiles = 8f;
    public List<Transform> world1Tiles = new List<Transform> ();
    public List<Transform> world2Tiles = new List<Transform> ();
    public List<Transform> world3Tiles = new List<Transform> ();
    public List<Transform> world4Tiles = new List<Transform> ();
    public List<Transform> world5Tiles = new List<Transform> ();
    public List<Transform> worldWaterTiles = new List<Transform> ();
    /// <summary>
    /// Tiles currently laid out, in track order. Index 0 is the one nearest the player's back, and
    /// the last entry is the furthest ahead.
    /// </summary>
    public List<Transform> activeWorldTiles = new List<Transform> ();
    
    Vector3 translation = Vector3.zero;
    
    public float speed, startSpeed = 1, maxSpeed = 10, horizontalSpeed = 0.2f;
    float startZ = 4;
    float jumpHeight = 2;
    int lastJumpState = 1;
    Vector3 previousPoint = Vector3.zero;
    /// <summary>
    /// Converts screen pixels into a resolution-independent unit. Start sets it to 100 /
    /// Screen.height, so a full-height drag is worth 100 on any device.
    /// </summary>
    float multFactor = 1;
    /// <summary>
    /// Horizontal limits for both the player position and the look target in TouchMovedAt.
    /// </summary>
    float minX = -2.7f;
    float maxX = 2.7f;
    
    
    int nextSpringWorldTile = 2;
    int extraJumpHeight = 1;
    int musicChosen = -1;
    public bool bSinglePlayer = true;
    bool changeJumpAnimation = true;
    bool bGameStarted;

    bool bGameOver = false;
    
    int scoreMultiplier = 1;
    int jumpMultiplier = 2;
    int nResurrectsForAGame = 1;

    /// <summary>
    /// Static, so it survives scene reloads. The first load in a session shows gameStartMenu, and
    /// later loads skip straight to gameStartMenu2 until CharactersAction or ShowHelpNext clears
    /// it.
    /// </summary>
    static bool helpShown = false;

    List<Vector3> jumpPoints = new List<Vector3> ();
    Transform jumpTarget;
    Vector3 lookPos = Vector3.zero;
    Animator playerAnimator;
    bool bSteppedOnTargetTile = false;
    bool goingDown = false;
    bool bEnableFlyingAnimation;
    bool bEnableSpringJumpAnimation;

    Transform cameraTransform;
    bool bScrolling;
    bool bMouseDown = false;
    bool touchDown = false;
    public GameObject gameOverMenu;
    public GameObject gameOverWon;
    public GameObject gameOverLost;
    public GameObject gameStartMenu;
    public GameObject gameStartMenu2;
    public GameObject searchingOpponentDialog;

    TilePatterns tilePatterns;
    public GameObject pauseButton;
    public TextMeshProUGUI scoreText;
    private int score;

    LayerMask m_tilesLayerMask;
    
    public ParticleSystem steppedParticle;
    public ParticleSystem targetParticle;
    public ParticleSystem boomParticle;
    public ParticleSystem diamondParticle;

    int worldTilesAdded = 0;
    int worldTilesForEachTheme = 5;
    int totaljumps = 0;
    int totalTilesAdded = 0;

    public TextMeshPro textMesh;
    public Transform textGO;
    int tileScore = 0;

    bool bJumping;
    float jumpStartTime;
    /// <summary>
    /// Set by TouchMovedAt in a step where the player was dragged. FixedUpdate then keeps that
    /// steering look target for one step instead of the default straight-ahead one, and clears the
    /// flag again.
    /// </summary>
    bool lookPosUpdated;
    bool bBiggerJump;

    public GameObject settingsGO;
    public GameObject quitDialogGO;
    public GameObject loadingGO;
    public GameObject rewardedDialog;
    public GameObject upgradesDialog;
    public GameObject diamondsDialog;
    public GameObject pauseDialog;
    public AchievementDialog achievementDialog;
    public GameObject achievementsListDialog;
    public DailyRewardsDialog dailyRewardsDialog;
    public GameObject gameServicesLoginDialog;

    public bool paused = false;

    UnityAction audioSettingsChangedListener;

    /// <summary>
    /// Number of rewarded-ad continues already offered in this round. ShowRewarded compares it with
    /// nResurrectsForAGame.
    /// </summary>
    int nRewarded = 0;
    SSGameServices gameServices;

    /// <summary>
    /// Set after a rewarded continue. When true, ShowGameOverMenu does not count this game toward
    /// interstitial pacing.
    /// </summary>
    bool watchedRewardedAds = false;
    Rigidbody playerRB;
    float xPos;
    int currEnv;

    PhotonView photonView;

    public GameObject multiplayerServicesGO;
    public GameObject typeYourNameDialogGO;

    bool bWon;

    /// <summary>
    /// Static, so authentication with the game services is attempted only once per app session, not
    /// on every scene load.
    /// </summary>
    static bool triedGSAuthentication;
    public GameObject howToPlayHelp;
    /// <summary>
    /// How many times the how-to-play overlay is shown in total. The count persists in PlayerPrefs
    /// under nTimesHelpShown.
    /// </summary>
    int nMaxHelpShow = 2;

    void Awake () {
        string[] layersTiles = new string[] {"Tile"};
        m_tilesLayerMask = LayerMask.GetMask(layersTiles);
        
        // All world1 tiles start hidden. AddAtLast activates them only when they are placed on the
        // track.
        for (int i = 0; i < world1Tiles.Count; i++) {
            world1Tiles [i].gameObject.SetActive (false);
        }
        
        speed = startSpeed;

        audioSettingsChangedListener = AudioSettingsChanged;
        
        scoreText.gameObject.SetActive(false);
        pauseButton.SetActive(false);
        
        // Only the first load of this scene in a session shows the first start menu. Every later
        // load shows the second one and reveals the score and pause button immediately.
        if (!helpShown) {
            gameStartMenu.SetActive (true);
            gameStartMenu2.SetActive (false);
            helpShown = true;
        } else {
            gameStartMenu.SetActive (false);
            gameStartMenu2.SetActive (true);
            scoreText.gameObject.SetActive(true);
            pauseButton.SetActive (true);
        }
        
        // Looks up the SSGameServices object in the scene and resets it at the start of every
        // scene load.
        gameServices = FindObjectOfType<SSGameServices> ();
        gameServices.ResetAll ();

        // Random.Range with int arguments excludes the maximum, so the theme is 1 to 5. It picks
        // which world list AddNewWorldTile draws from for the whole round.
        currEnv = UnityEngine.Random.Range(1, 6);
    }

    void SetSinglePlayer () {
        // A stored index beyond the prefab list, for example after the list shrank, falls back to
        // the first character.
        int characterIndex = PlayerPrefs.GetInt("CharacterIndex", 0);
        if (characterIndex > players.Count - 1) characterIndex = 0;
        // Spawned behind the first tile (z -20) so it runs onto the track.
        GameObject go = Instantiate(players[characterIndex], new Vector3(0, 0, -20), Quaternion.identity);

        MyPlayer mp = go.GetComponent<MyPlayer>();
        mp.enabled = true;
        go.GetComponent<MyPlayerExtra>().username.text = string.Empty;

        go.GetComponent<BoxCollider>().enabled = true;
        // The Rigidbody must be added before SetPlayerRelated, which reads it and turns gravity
        // off so that only MovePosition drives the player.
        go.AddComponent<Rigidbody>();
        playerTrans = go.transform;
        
        SetPlayerRelated();

        bGameStarted = true;

        Debug.Log("SetSinglePlayer");
    }

    /// <summary>
    /// Spawns the local player as a networked object. posString "0" puts it on the left lane at x
    /// -2, and any other value puts it at x 2, so the two players start apart.
    /// PhotonNetwork.Instantiate looks the prefab up by name, so the prefab name must be loadable
    /// by Photon.
    /// </summary>
    public void InstantiatePlayer (string posString) {
        int characterIndex = PlayerPrefs.GetInt("CharacterIndex", 0);
        if (characterIndex > players.Count - 1) characterIndex = 0;
        GameObject go;
        if (posString == "0") {
            go = PhotonNetwork.Instantiate(players[characterIndex].name, new Vector3(-2, 0, 0), Quaternion.identity, 0);
        } else {
            go = PhotonNetwork.Instantiate(players[characterIndex].name, new Vector3(2, 0, 0), Quaternion.identity, 0);
        }

        MyPlayer mp = go.GetComponent<MyPlayer>();
        mp.enabled = true;
        go.GetComponent<MyPlayerExtra>().username.text = PlayerPrefs.GetString("PlayerName");
        
        go.GetComponent<BoxCollider>().enabled = true;
        go.AddComponent<Rigidbody>();
        playerTrans = go.transform;
        
        SetPlayerRelated();
        
        bGameStarted = true;
        searchingOpponentDialog.SetActive(false);
        scoreText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Wiring shared by both spawn paths. It points the camera at the player, caches the animator,
    /// Rigidbody and PhotonView, and shows the how-to-play overlay for the first few rounds.
    /// </summary>
    void SetPlayerRelated () {
        FindObjectOfType<CameraFollow> ().targetTransform = playerTrans;
        playerAnimator = playerTrans.GetComponentInChildren<Animator> ();
        playerRB = playerTrans.GetComponent<Rigidbody> ();
        playerRB.useGravity = false;

        photonView = playerTrans.GetComponent<PhotonView>();

        int timesHelpShown = PlayerPrefs.GetInt("nTimesHelpShown");
        // With nMaxHelpShow at 2, the overlay appears on the first two rounds ever played and
        // hides itself after 5 seconds through DisableHowToPlayHelp.
        if (timesHelpShown < nMaxHelpShow) {
            timesHelpShown++;
            PlayerPrefs.SetInt("nTimesHelpShown", timesHelpShown);
            howToPlayHelp.SetActive(true);
            Invoke("DisableHowToPlayHelp", 5f);
        }
        else {
            howToPlayHelp.SetActive(false);
        }
    }

    void DisableHowToPlayHelp () {
        howToPlayHelp.SetActive(false);
    }

    void Start () {
        GameAnalytics.Initialize();
        
        // The dependency check finishes off the main thread, so it only sets a static flag.
        // CheckForFirebaseEnabledEvent waits on that flag from the main thread before any Firebase
        // logging.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            DependencyStatus dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available) {
                Debug.Log("Firebase available");
                GameSettings.firebaseAvailable = true;
            }
            else {
                Debug.LogError(String.Format(
                    "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
        StartCoroutine("CheckForFirebaseEnabledEvent");
        
        // For example, a 2000-pixel-high screen gives 0.05 per pixel.
        multFactor = 100 / (float)Screen.height;
        tilePatterns = GetComponent<TilePatterns> ();

        int timesHelpShown = PlayerPrefs.GetInt("nTimesHelpShown");
        // Multiplayer rounds load tile patterns from a file, presumably so both players face the
        // same course, while single player generates them. The boolean passed to SetNewPattern is
        // true while the how-to-play help is still being shown.
        tilePatterns.loadFromFile = !bSinglePlayer;

        if (timesHelpShown < nMaxHelpShow) {
            tilePatterns.SetNewPattern (true);
        }
        else {
            tilePatterns.SetNewPattern (false);
        }
        
        worldTilesForEachTheme = world1Tiles.Count;
        
        // Lays the initial track. Each AddAtLast increments worldTilesAdded, giving five tiles at
        // z 4, 36, 68, 100 and 132.
        while (worldTilesAdded < 5) {
            AddNewWorldTile ();
        }
        
        // Adding zero only refreshes the score label to the current score.
        AddScore (0);

      
        PlayBackgroundMusic ();

        // When a daily reward is due, the game is paused behind the dialog before any mode is
        // started.
        if (DailyRewardsDialog.IsEligibleForDailyReward()) {
            paused = true;
            dailyRewardsDialog.gameObject.SetActive(true);
        }

        // Mode is a one-shot request left in PlayerPrefs, for example by another scene: 2 starts
        // multiplayer, 1 starts single player, and anything else leaves the start menu up. It is
        // reset to 0 so a later reload returns to the menu.
        if (PlayerPrefs.GetInt("Mode", 0) == 2) {
            MultiplayerPlayAction2 ();
        }
        else if (PlayerPrefs.GetInt("Mode", 0) == 1) {
            PlayAction ();
        }
        PlayerPrefs.SetInt("Mode", 0);

        if (!triedGSAuthentication) {
            triedGSAuthentication = true;
            gameServices.AuthenticateUser ();
        }
    }
    
    private void OnEnable() {
        EventManager.StartListening("AudioSettingsChanged", audioSettingsChangedListener);
    }

    private void OnDisable() {
        EventManager.StopListening("AudioSettingsChanged", audioSettingsChangedListener);
    }

    void AudioSettingsChanged() {
        if (SoundManager.IsSoundEnabled()) {
            PlayBackgroundMusic();
        }
        else {
            AudioManager.Instance.StopGamePlayBackGroundSound();
        }
    }

    /// <summary>
    /// Logs the NewUser event at most once per install. The PlayerPrefs flag is saved right away so
    /// a crash does not cause a repeat.
    /// </summary>
    IEnumerator CheckForFirebaseEnabledEvent()
    {
        yield return new WaitUntil(() => GameSettings.firebaseAvailable);

        if (PlayerPrefs.GetInt ("NewUserEventLogged", 0) == 0) {
            FirebaseAnalytics.LogEvent("NewUser");
            PlayerPrefs.SetInt("NewUserEventLogged", 1);
            PlayerPrefs.Save();
        }
    }

    void PlayBackgroundMusic() {
        // The track is chosen at random (0 to 2) only the first time and then remembered.
        // Re-enabling sound or continuing after a rewarded ad replays the same track.
        int nextMusicToPlay = (musicChosen == -1) ? (UnityEngine.Random.Range (0, 3)) : musicChosen;
        musicChosen = nextMusicToPlay;
        switch (nextMusicToPlay) {
        case 0:
            AudioManager.Instance.PlayGameBackGroundAudioClip ();
            break;
            
        case 1:
            AudioManager.Instance.PlayGameBackGroundAudioClip1 ();
            break; 
            
        case 2:
            AudioManager.Instance.PlayGameBackGroundAudioClip2 ();
            break;  
            
        default:
            AudioManager.Instance.PlayGameBackGroundAudioClip ();
            break;
        }
            
       
    }

    /// <summary>
    /// The score grows by addition times scoreMultiplier, but the floating text shows the
    /// unmultiplied addition. With multiplier 2, AddScore(3) adds 6 to the score and shows "+3".
    /// Zero additions, and calls before the player exists, leave the floating text alone.
    /// </summary>
    void AddScore(int addition){
        score += addition * scoreMultiplier;
        scoreText.text = ""+score;
        if (playerRB != null && addition > 0) {
            textGO.position = playerRB.position;
            textMesh.text = "+" + addition;
        }
    }

    private void FixedUpdate () {
        // While paused or while the quit dialog is open, nothing runs, not even input handling.
        if (paused || quitDialogGO.activeSelf) {
            return;
        }

        if (Input.GetKeyUp (KeyCode.Escape)) {
            quitDialogGO.SetActive(true);
            return;
        }

        if (!bGameStarted) return;
        // xPos defaults to the current x. HandleTouchActions may overwrite it from a drag before
        // the movement below uses it.
        xPos = (playerRB == null) ? 0 : playerRB.position.x;
        HandleTouchActions ();
        
        // Input is still processed while going down or after game over, but the player is no
        // longer moved.
        if (goingDown) {
            return;
        }
        
        if (bGameOver) {
            return;
        }
        
        // Speed grows by 0.1 per second of play and is capped at maxSpeed. Boosts from
        // IncreaseSpeed can exceed the cap only until the next step.
        speed += Time.deltaTime * 0.1f;
        
        if (speed > maxSpeed) {
            speed = maxSpeed;
        }

        // The base step keeps the player at height 0 on the steered x and advances z by speed
        // times deltaTime.
        Vector3 pos = playerRB.position;
        pos.y = 0;
        pos.x = xPos;
        pos.z += speed * Time.deltaTime;

        if (bJumping) {
            // A spring jump lasts 16 / speed seconds, for example 4 seconds at speed 4. It follows
            // the points from SteppedOnSpring instead of the base step. Vertical camera tracking
            // is turned off in SteppedOnSpring and restored here when the path ends.
            float progress = (Time.time - jumpStartTime) / (16 / speed);
            if (progress < 1) {
                playerRB.MovePosition(iTween.PointOnPath (jumpPointsArray, progress));
            }
            else {
                FindObjectOfType<CameraFollow> ().yPosControl = true;
                bJumping = false;
                // Snaps to the path's end point so the jump always lands exactly where it was
                // planned.
                playerRB.MovePosition(iTween.PointOnPath (jumpPointsArray, 1));
            }

            playerRB.rotation = Quaternion.identity;
            
        }
        else {
            playerRB.MovePosition (pos);

            // With no drag this step, the player faces 2 units straight ahead. After a drag, the
            // look target set in TouchMovedAt is kept, with its height matched to the player's.
            if (!lookPosUpdated) {
                lookPos = playerRB.position;
                lookPos.z += 2;
            }
            else {
                lookPos.y = playerRB.position.y;
            }

            lookPosUpdated = false;
            
            
            Quaternion rot = Quaternion.LookRotation (lookPos - playerRB.position);
            // The yaw eases toward the target by deltaTime times 10, which is a fifth of the way
            // per 0.02-second step. Pitch and roll are zeroed so the body stays upright.
            Quaternion newRot = Quaternion.Lerp (playerRB.rotation, rot, Time.deltaTime * 10);
            Vector3 newEulerAngles = newRot.eulerAngles;
            newEulerAngles.x = 0;
            newEulerAngles.z = 0;
            playerRB.MoveRotation(Quaternion.Euler (newEulerAngles));
        }


        // The run animation plays faster as speed rises. At speed 3 with startSpeed 1, it plays at
        // 3x.
        playerAnimator.speed = speed / startSpeed;

        //Remove or Feed the activeTiles
        if (activeWorldTiles.Count > 0) {
            // Keeps the track length constant. The front tile is recycled once it is zPosToRemove
            // behind the player, and one new tile is laid at the far end in the same step.
            if (activeWorldTiles [0].position.z <= playerRB.position.z - zPosToRemove) {
                RemoveWorldTile (activeWorldTiles [0]);
                activeWorldTiles.RemoveAt (0);
                AddNewWorldTile ();
            }
        }
    }


    /// <summary>
    /// Final end-of-round sequence, started after any rewarded-ad offer is declined, times out or
    /// is unavailable. It saves and reports the score, shows the single-player or win/lose screen,
    /// and one second later evaluates the achievement and the interstitial ads.
    /// </summary>
    IEnumerator ShowGameOverMenu (float delay) {
        yield return new WaitForSeconds(delay);

        PlayerPrefs.SetInt ("score", score);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Score", score);
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("GameOver", "Score", score);
        }

        scoreText.gameObject.SetActive(false);
        pauseButton.SetActive(false);
        if (bSinglePlayer) {
            gameServices.PostToLeaderboard ("HighScoreID", score);
            gameOverMenu.SetActive (true);
        }
        else {
            // Multiplayer results are kept as cloud counters. Each end adds one to either
            // MultiplayerWins or MultiplayerLost and saves right away.
            if (bWon) {
                int pastWins = SSCloud.Instance.GetInt("MultiplayerWins");
                pastWins++;
                SSCloud.Instance.SetInt("MultiplayerWins", pastWins);
                SSCloud.Instance.Save();
            }
            else {
                int pastLost = SSCloud.Instance.GetInt("MultiplayerLost");
                pastLost++;
                SSCloud.Instance.SetInt("MultiplayerLost", pastLost);
                SSCloud.Instance.Save();
            }

            if (bWon) {
                gameOverWon.SetActive (true);
            }
            else {
                gameOverLost.SetActive (true);
            }
        }

        yield return new WaitForSeconds(1);
        
        
        SSAchievement achievement = SSAchievements.Instance.GetCurrentAchievement ();
        if (achievement != null) {
            bool achieved = false;
            // Only the first criterion that is not -1 is checked, in the order games, springs,
            // score, diamonds, score boosters. An achievement is therefore judged on exactly one
            // goal.
            if (achievement.games != -1) {
                if (gameServices.nGames >= achievement.games) {
                    achievement.SetCompleted ();
                    achieved = true;
                }
            } else if (achievement.springs != -1) {
                if (gameServices.nSprings >= achievement.springs) {
                    achievement.SetCompleted ();
                    achieved = true;
                }
            } else if (achievement.score != -1) {
                if (score >= achievement.score) {
                    achievement.SetCompleted ();
                    achieved = true;
                }
            } else if (achievement.diamonds != -1) {
                if (gameServices.nDiamonds >= achievement.diamonds) {
                    achievement.SetCompleted ();
                    achieved = true;
                }
            }
            else if (achievement.scoreMultiplier != -1) {
                if (gameServices.nScoreBoosters >= achievement.scoreMultiplier) {
                    achievement.SetCompleted ();
                    achieved = true;
                }
            }

            if (achieved) {
                GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, achievement.globalid);
                if (GameSettings.firebaseAvailable) {
                    FirebaseAnalytics.LogEvent("AchievementCompleted_" + achievement.globalid);
                }
                achievementDialog.EnableCheckMark(true);
                achievementDialog.BringFront (achievement.title);
                achievement.RewardIt ();
                diamondsDialog.SetActive(true);
                diamondsDialog.GetComponent<DiamondsDialog> ().BringFront (5);
                gameServices.PostAchievementCompleted (achievement);
            }
        }

        if (!watchedRewardedAds) {
            GameSettings.adsCount++;
            
            // Interstitials are shown every Nth counted game, with N from PlayerPrefs and a
            // default of 3, so the games counted 3, 6, 9 show one. When no ad is ready, the count
            // is stepped back so the next game tries again.
            if (GameSettings.adsCount % PlayerPrefs.GetInt ("interstitial_ads_interval", 3) == 0) {
                if (Ads.Instance.IsInterstitialAdsAvailable ()) {
                    if (GameSettings.firebaseAvailable) {
                        FirebaseAnalytics.LogEvent("interstial_ads_shown");
                    }
                    Ads.Instance.ShowInterstitialAds ();
                }
                else {
                    if (GameSettings.firebaseAvailable) {
                        FirebaseAnalytics.LogEvent("interstial_ads_not_available");
                    }
                    GameSettings.adsCount--;
                }
            }
        }
    }

    /// <summary>
    /// Called when the opponent's run ends first, which makes this player the winner.
    /// </summary>
    public void OtherPlayerEnded () {
        bWon = true;
        ShowGameOver ();
    }

    public void YouAreEndingTheGame () {
        Debug.Log("YouAreEndingTheGame");
        bWon = false;
        ShowGameOver ();
    }

    /// <summary>
    /// Guarded by bGameOver, so a death is handled only once until ContinueFromRewarded2 clears it.
    /// It stops physics on the player, switches the animator to its death state, and hands off to
    /// ShowRewarded after 2.4 seconds.
    /// </summary>
    public void ShowGameOver () {
        if (bGameOver) {
            return;
        }

        Debug.Log("ShowGameOver");
        bGameOver = true;
        AudioManager.Instance.StopGamePlayBackGroundSound();
        playerRB.isKinematic = true;
        playerAnimator.SetInteger ("state", 1);
        playerTrans.GetComponent<MyPlayer> ().headParticle.SetActive (true);
        
        Invoke ("ShowRewarded", 2.4f);
        FindObjectOfType<CameraFollow> ().yDistance--;
    }

    void ShowRewarded () {
        if (bSinglePlayer) {
            if (Ads.Instance.RewardedAdsAvailable()) {
                if (GameSettings.firebaseAvailable) {
                    FirebaseAnalytics.LogEvent("Ad_RewardedAds_Available");
                }
            }
            else {
                if (GameSettings.firebaseAvailable) {
                    FirebaseAnalytics.LogEvent("Ad_RewardedAds_NotAvailable");
                }
            }
            
            // A continue is offered only in single player, only while fewer than
            // nResurrectsForAGame have been used this round, and only when an ad is ready.
            // Otherwise the game-over menu follows at once.
            if ((nRewarded < nResurrectsForAGame) && Ads.Instance.RewardedAdsAvailable ()) {
                
                if (GameSettings.firebaseAvailable) {
                    FirebaseAnalytics.LogEvent("RewardedAdsDialog_Show");
                }

                nRewarded++;

                rewardedDialog.SetActive (true);
            }
            else {
                StartCoroutine ("ShowGameOverMenu", 0f);
            }
        }
        else {
            StartCoroutine ("ShowGameOverMenu", 0f);
        }
    }

    public void ShowParticlesAtPlayer () {
        boomParticle.Stop ();
        
        Vector3 pos = playerTrans.position;
        pos.y += 2;
        pos.z -= 1;
        boomParticle.transform.position = pos;
        boomParticle.Play ();
    }

    /// <summary>
    /// Each target tile stepped on raises tileScore, which is not reset anywhere in this class.
    /// Every later spring jump in the round is worth 3 more points.
    /// </summary>
    public void ShowTargetParticlesAtPlayer () {
        bSteppedOnTargetTile = true;
        tileScore++;

        gameServices.nScoreBoosters++;
    }

    /// <summary>
    /// Chooses the animator state for the next jump. A pending flying or spring-jump animation
    /// takes priority and sets a bigger jump. Otherwise the state follows the jump count in blocks
    /// of five: 0-5 gives 1, 6-10 gives 3, 11-15 gives 5, 16-20 gives 9. Once the score passes 20,
    /// the count wraps modulo 20.
    /// </summary>
    void NextJumpAnimation () {
        if (bEnableFlyingAnimation) {
            lastJumpState = 11;
            bEnableFlyingAnimation = false;
            bBiggerJump = true;
            extraJumpHeight = 2;
            return;
        }
        else if (bEnableSpringJumpAnimation) {
            lastJumpState = 13;
            bEnableSpringJumpAnimation = false;
            bBiggerJump = true;
            extraJumpHeight = 1;
            return;
        }

        bBiggerJump = false;
        int currentJumpIndex = totaljumps;
        // While the score is 20 or less the count is not wrapped. A count above 20 then matches no
        // block, and lastJumpState keeps its previous value.
        if (score > 20) {
            currentJumpIndex = totaljumps % 20;
        }

        if (currentJumpIndex >= 0 && currentJumpIndex <= 5) {
            lastJumpState = 1;
        }

        if (currentJumpIndex >= 6 && currentJumpIndex <= 10) {
            lastJumpState = 3;
        }

        if (currentJumpIndex >= 11 && currentJumpIndex <= 15) {
            lastJumpState = 5;
        }

        if (currentJumpIndex >= 16 && currentJumpIndex <= 20) {
            lastJumpState = 9;
        }

        // For the first 20 jumps, every fifth count (0, 5, 10, 15) switches to state 7 instead,
        // for example a total of 10 jumps gives 7 rather than 3.
        if (totaljumps < 20 && currentJumpIndex % 5 == 0 && changeJumpAnimation) {
            lastJumpState = 7;
        }

        Debug.Log("lastJumpState 2:  " + lastJumpState);
    }

    void HandleTouchActions () {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            
            // Only single-finger input steers. A touch that ends over a UI element is not treated
            // as a release, so tapping buttons does not disturb steering.
            if (Input.touchCount == 1) {
                if (Input.GetTouch (0).phase == TouchPhase.Began) {
                    TouchDownAt (Input.GetTouch (0).position);
                }

                if (Input.GetTouch (0).phase == TouchPhase.Ended) {
                    if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
                        TouchUpAt (Input.GetTouch (0).position);
                    }
                }

                if (Input.GetTouch (0).phase == TouchPhase.Moved) {
                    TouchMovedAt (Input.GetTouch (0).position);
                }

                if (Input.GetTouch (0).phase == TouchPhase.Canceled) {
                    TouchCanceled (Input.GetTouch (0).position);
                }
            }
        }
        else {
            // On desktop, the mouse acts as one touch. TouchMovedAt runs on every step while the
            // button is held, including the press step, where the delta is zero.
            if (!bMouseDown && Input.GetMouseButtonDown (0)) {
                TouchDownAt (Input.mousePosition);
                bMouseDown = true;
            }

            if (bMouseDown && Input.GetMouseButtonUp (0)) {
                TouchUpAt (Input.mousePosition);
                bMouseDown = false;
            }

            if (bMouseDown) {
                TouchMovedAt(Input.mousePosition);
            }
        }
    }

    void TouchDownAt (Vector3 position) {
        previousPoint = position;
        touchDown = true;
    }

    void TouchMovedAt (Vector3 position) {
        if (playerRB != null) {
            // The sideways shift is the pixel delta times multFactor times horizontalSpeed. On a
            // 2000-pixel screen with horizontalSpeed 0.2, a 40-pixel drag moves 40 × 0.05 × 0.2 =
            // 0.4 units. The look target leads by twice that shift, one unit ahead.
            float translationX = (position.x - previousPoint.x) * multFactor * horizontalSpeed;
            Vector3 updatedPlayerPos = playerRB.position;
            updatedPlayerPos.x += translationX;
            lookPos = updatedPlayerPos;
            lookPos.x += translationX * 2;
            lookPos.z += 1;
            lookPosUpdated = true;
            // Both the position and the look target are clamped to [minX, maxX] so the player
            // cannot leave the track width.
            if (updatedPlayerPos.x > maxX) {
                updatedPlayerPos.x = maxX;
            }
            if (updatedPlayerPos.x < minX) {
                updatedPlayerPos.x = minX;
            }

            if (lookPos.x > maxX) {
                lookPos.x = maxX;
            }
            if (lookPos.x < minX) {
                lookPos.x = minX;
            }

            xPos = updatedPlayerPos.x;
            // Storing the point makes each call measure only the movement since the previous step,
            // not since the touch began.
            previousPoint = position;
        }
    }

    void TouchUpAt (Vector3 position) {
        // A release without a matching press is ignored.
        if (!touchDown) {
            return;
        }

        bScrolling = false;
        touchDown = false;
    }

    void TouchCanceled (Vector3 position) {
        bScrolling = false;
        touchDown = false;
    }

    void Sort(ref List<Transform> list) {
        list.Sort(delegate(Transform x, Transform y) {
            return x.name.CompareTo(y.name);
        });
    }

    /// <summary>
    /// Takes the next recycled tile from the front of the current theme's list and places it at the
    /// end of the track. If the theme list is empty, nothing is added.
    /// </summary>
    void AddNewWorldTile () {
        List<Transform> list = null;
        switch (currEnv) {
            case 1: list = world1Tiles; break;
            case 2: list = world2Tiles; break;
            case 3: list = world3Tiles; break;
            case 4: list = world4Tiles; break;
            case 5: list = world5Tiles; break;
        }

        if (list != null) {
            if (list.Count > 0) {
                AddAtLast(list[0]);
                list.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Hides a tile and all pooled objects attached to it, then appends it to the list matching its
    /// type. Together with AddNewWorldTile, which takes from the front, each theme list works as a
    /// first-in, first-out recycle queue.
    /// </summary>
    void RemoveWorldTile (Transform worldTile) {
        WorldTile wt = worldTile.GetComponent<WorldTile> ();
        WorldTile.Type type = wt.type;
        worldTile.gameObject.SetActive (false);
        while (wt.obstacles.Count > 0) {
            Obstacle ob = wt.obstacles [0];
            ob.gameObject.SetActive (false);
            wt.obstacles.RemoveAt (0);
        }
        
        while (wt.modaks.Count > 0) {
            GameObject ob = wt.modaks[0];
            ob.SetActive(false);
            wt.modaks.RemoveAt(0);
        }
        
        while (wt.scorePoints.Count > 0) {
            GameObject ob = wt.scorePoints[0];
            ob.SetActive(false);
            wt.scorePoints.RemoveAt(0);
        }

        switch (type) {
        case WorldTile.Type.type1:
            world1Tiles.Add (worldTile);
            break;
        case WorldTile.Type.type2:
            world2Tiles.Add (worldTile);
            break;
        case WorldTile.Type.type3:
            world3Tiles.Add (worldTile);
            break;
        case WorldTile.Type.type4:
            world4Tiles.Add (worldTile);
            break;
        case WorldTile.Type.type5:
            world5Tiles.Add (worldTile);
            break;
        case WorldTile.Type.typeWater:
            worldWaterTiles.Add(worldTile);
            break;
        }
    }

    void AddAtLast (Transform worldTile) {
        // The very first tile goes at startZ (4). Every later tile is placed zDistanceBetween past
        // the current last one, so the spacing does not depend on where the player is.
        Vector3 pos = new Vector3 (0, 0, startZ);
        if (activeWorldTiles.Count > 0) {
            pos.z = activeWorldTiles [activeWorldTiles.Count - 1].position.z + zDistanceBetween;
        }
        worldTile.position = pos;
        worldTile.gameObject.SetActive (true);
        activeWorldTiles.Add (worldTile);

        WorldTile worldTileScript = worldTile.GetComponent<WorldTile> ();

        // Each tile gets up to two obstacle rows, one behind and one ahead of its centre. The
        // pattern requested from the pooler and the pattern applied to the obstacle come from two
        // successive GetNextTilePattern calls. A score point is placed with each obstacle and
        // tracked on the tile so RemoveWorldTile can hide it later.
        Obstacle ob = pooler.GetObstacle (tilePatterns.GetNextTilePattern ());
        int pattern = tilePatterns.GetNextTilePattern ();
        if (ob) {
            Vector3 pos2 = pos;
            pos2.z -= zDistanceBetweenTiles;
            ob.transform.position = pos2;
            ob.SetPattern (pattern);
            ob.gameObject.SetActive (true);
            worldTileScript.obstacles.Add (ob);
            
            GameObject scorePoint = pooler.GetPooledObject("ScorePoint");
            scorePoint.transform.position = pos2;
            scorePoint.SetActive(true);
            worldTileScript.scorePoints.Add(scorePoint);
        }

        if (ob != null) {
            // Random.Range(0, 100) gives 0 to 99, so 60 of 100 outcomes place a pickup. It sits at
            // the first obstacle's z plus 8, which is the tile's centre.
            if (UnityEngine.Random.Range (0, 100) < 60) {
                GameObject go = pooler.GetPooledObject ("Modak");
                Vector3 posDiamond = ob.transform.position;
                posDiamond.z += zDistanceBetweenTiles;
                go.transform.position = posDiamond;
                go.SetActive (true);
                worldTileScript.modaks.Add (go);
            }
        }

        ob = pooler.GetObstacle(tilePatterns.GetNextTilePattern());
        pattern = tilePatterns.GetNextTilePattern();
        if (ob) {
            Vector3 pos2 = pos;
            pos2.z += zDistanceBetweenTiles;
            ob.transform.position = pos2;
            ob.SetPattern(pattern);
            ob.gameObject.SetActive(true);
            worldTileScript.obstacles.Add(ob);
            
            GameObject scorePoint = pooler.GetPooledObject("ScorePoint");
            scorePoint.transform.position = pos2;
            scorePoint.SetActive(true);
            worldTileScript.scorePoints.Add(scorePoint);
        }

        worldTilesAdded++;
    }

    void SpringAdded () {
        // The int overload excludes the maximum, giving 2, 3 or 4.
        nextSpringWorldTile = UnityEngine.Random.Range (2, 5);
    }

    public void MultiplayerPlayAction2 () {
        gameStartMenu.SetActive (false);
        gameStartMenu2.SetActive (false);
        pauseButton.SetActive (false);
        
        string username = PlayerPrefs.GetString ("PlayerName");
        // Multiplayer needs a player name. Without one, the name dialog opens first, presumably
        // leading to MultiplayerPlayAction after entry.
        if (username != null && username.Length > 0) {
            MultiplayerPlayAction ();
        }
        else {
            typeYourNameDialogGO.SetActive (true);
        }
    }

    /// <summary>
    /// Only starts matchmaking by enabling the multiplayer services object. The player itself is
    /// spawned later, when InstantiatePlayer is called with the assigned side.
    /// </summary>
    public void MultiplayerPlayAction () {
        GameAnalytics.NewDesignEvent("MultiplayerPlayAction");
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("MultiplayerPlayAction");
        }
        
        gameStartMenu.SetActive (false);
        gameStartMenu2.SetActive (false);
        multiplayerServicesGO.SetActive (true);
        bSinglePlayer = false;
        searchingOpponentDialog.SetActive (true);
        
        pauseButton.SetActive (false);
    }

    public void PlayAction () {
        GameAnalytics.NewDesignEvent("PlayAction");
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("PlayAction");
        }
        
        gameStartMenu.SetActive (false);
        gameStartMenu2.SetActive (false);
        bSinglePlayer = true;
       
        SetSinglePlayer ();
        gameServices.nGames++;

        SSAchievement achievement = SSAchievements.Instance.GetCurrentAchievement ();
        if (achievement != null) {
            achievementDialog.BringFront (achievement.title);
        }

        scoreText.gameObject.SetActive(true);
        pauseButton.SetActive (true);

        // Cloud-stored upgrade levels 1 to 5 map to the score multiplier, the jump multiplier
        // (level + 1) and the number of ad continues per round. Any other stored value, such as 0
        // for a player who never upgraded, keeps the field's current value (defaults 1, 2 and 1).
        switch (SSCloud.Instance.GetInt("LevelScoreMultiplier")) {
            case 1: scoreMultiplier = 1; break;
            case 2: scoreMultiplier = 2; break;
            case 3: scoreMultiplier = 3; break;
            case 4: scoreMultiplier = 4; break;
            case 5: scoreMultiplier = 5; break;
            

        }

        switch (SSCloud.Instance.GetInt("LevelJump")) {
            case 1: jumpMultiplier = 2; break;
            case 2: jumpMultiplier = 3; break;
            case 3: jumpMultiplier = 4; break;
            case 4: jumpMultiplier = 5; break;
            case 5: jumpMultiplier = 6; break;
            
        }

        switch (SSCloud.Instance.GetInt("LevelResurrect")) {
            case 1: nResurrectsForAGame = 1; break;
            case 2: nResurrectsForAGame = 2; break;
            case 3: nResurrectsForAGame = 3; break;
            case 4: nResurrectsForAGame = 4; break;
            case 5: nResurrectsForAGame = 5; break;
        }
    }

    /// <summary>
    /// Casts downward on the Tile layer from 0.6 scaled units above pos, up to 4.2 scaled units. It
    /// returns the tile only if the hit is tagged Tile and lies within 0.8 units of the ray's
    /// start.
    /// </summary>
    Transform GetTileAt (Vector3 pos) {
        Vector3 source = new Vector3 (pos.x, pos.y + 0.6f * GameSettings.m_scaleFactor, pos.z);
        RaycastHit hit;
        Vector3 dest = new Vector3 (source.x, source.y - 1.0f * GameSettings.m_scaleFactor, source.z);
        Vector3 direction = dest - source;
        if (Physics.Raycast (source, direction, out hit, 4.2f * GameSettings.m_scaleFactor, m_tilesLayerMask)) {
            if (hit.transform.tag == "Tile" && hit.distance < 0.8f) {
                return hit.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Samples a cubic Bezier curve through control points p0 to p3. Parameter t steps by detail up
    /// to detail × 10 and is normalised to n = t / res, so detail 1 yields 11 points at n = 0, 0.1,
    /// …, 1, with the first point at p0 and the last at p3.
    /// </summary>
    public static List<Vector3> GetPoints (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float detail) {
        List<Vector3> list = new List<Vector3> ();
        float res = detail * 10;
        float t = 0;
        for (; t <= res; t += detail) {
            float n = t / res;
            float ot = 1 - n;
            Vector3 point = Vector3.zero;
            point += p0 * ot * ot * ot;
            point += p1 * n * 3 * ot * ot;
            point += p2 * 3 * n * n * ot;
            point += p3 * n * n * n;
            list.Add (point);
        }
        return list;
    }

    /// <summary>
    /// Path that FixedUpdate follows with iTween.PointOnPath while bJumping is set. Only
    /// SteppedOnSpring fills it.
    /// </summary>
    Vector3[] jumpPointsArray;
    
    public void SteppedOnSpring () {
        // The arc starts at the player, climbs through control points 5 and 6 scaled units up, and
        // lands 10 scaled units forward at the same height. It is built from the player's current
        // facing, so a turned player jumps diagonally.
        Vector3 p0 = playerRB.position,
            p1 = playerRB.position + playerTrans.forward * 5*GameSettings.m_scaleFactor + playerTrans.up * 5*GameSettings.m_scaleFactor,
            p2 = playerRB.position + playerTrans.forward * 8*GameSettings.m_scaleFactor + playerTrans.up * 6*GameSettings.m_scaleFactor,
            p3 = playerRB.position + playerTrans.forward * 10*GameSettings.m_scaleFactor;
        jumpPoints = GetPoints (p0, p1, p2, p3, 1);

        jumpPointsArray = jumpPoints.ToArray ();
        
        bJumping = true;
        jumpStartTime = Time.time;
        
        FindObjectOfType<CameraFollow> ().yPosControl = false;

        totaljumps++;

        // Each spring is worth 3 points plus 3 per target tile stepped on so far. With tileScore 2
        // that is 9, and AddScore then multiplies it by scoreMultiplier.
        AddScore(3 + tileScore * 3);

        targetParticle.Stop();
        targetParticle.transform.position = playerTrans.position;
        targetParticle.Play();
        
        AudioManager.Instance.PlayJumpAudioClip ();
        AudioManager.Instance.PlayMaleScreamShortAudioClip();


        gameServices.nSprings++;
    }

    public void SteppedOnDiamond () {
        // Each diamond is written to cloud storage and saved immediately, not batched until the
        // end of the round.
        int diamonds = SSCloud.Instance.GetInt("Diamonds");
        diamonds++;
        SSCloud.Instance.SetInt("Diamonds", diamonds);
        SSCloud.Instance.Save();
        
        diamondParticle.Stop();
        diamondParticle.transform.position = playerTrans.position;
        diamondParticle.Play();
        
        gameServices.nDiamonds++;
        
        diamondsDialog.SetActive(true);
        diamondsDialog.GetComponent<DiamondsDialog>().BringFront(1);
    }

    public void AddScorePoint () {
        AddScore(1);
    }

    /// <summary>
    /// Speed can jump past maxSpeed here. FixedUpdate brings it back to the cap on its next running
    /// step.
    /// </summary>
    public void IncreaseSpeed () {
        speed += 5;
    }

    public void DecreaseSpeed () {
        speed -= 5;
        // Slowing down never drops speed below the start speed.
        if (speed < startSpeed) {
            speed = startSpeed;
        }
    }

    public void SettingsAction () {
        AudioManager.Instance.PlayButton1AudioClip ();
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("SettingsButtonClicked_Menu");
        }
        AdgydeManager.Instance.LogEvent("SettingsButtonClicked_Menu");
        // Dialog handlers set paused without touching Time.timeScale, which stops FixedUpdate from
        // driving the player while the dialog is open. Closing these dialogs is handled elsewhere.
        paused = true;
        settingsGO.SetActive (true);
    }

    public void RateAction () {
        AudioManager.Instance.PlayButton1AudioClip ();
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("RateButtonClicked_Menu");
        }
        AdgydeManager.Instance.LogEvent("RateButtonClicked_Menu");
        Utilities.GotoRating ();
    }

    public void UpdatesAction () {
        AudioManager.Instance.PlayButton1AudioClip ();
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("UpgradesButtonClicked_Menu");
        }
        AdgydeManager.Instance.LogEvent("UpgradesButtonClicked_Menu");
        paused = true;
        upgradesDialog.SetActive (true);
    }

    public void ShareAction () {
        AudioManager.Instance.PlayButton1AudioClip ();
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("ShareButtonClicked_Menu");
        }
        AdgydeManager.Instance.LogEvent("ShareButtonClicked_Menu");
        Utilities.ShareApp ();
    }

    public void AchievementsAction () {
        AudioManager.Instance.PlayButton1AudioClip ();
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("AchievementsButtonClicked_Menu");
        }
        AdgydeManager.Instance.LogEvent("AchievementsButtonClicked_Menu");
        gameServices.ShowAchievements ();
    }

    public void HighScoreAction () {
        AudioManager.Instance.PlayButton1AudioClip ();
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("HighScoreButtonClicked_Menu");
        }
        AdgydeManager.Instance.LogEvent("HighScoreButtonClicked_Menu");
        gameServices.ShowLeaderboard ();
    }

    public void CharactersAction() {
        AudioManager.Instance.PlayButton1AudioClip ();
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("CharactersButtonClicked_Menu");
        }
        AdgydeManager.Instance.LogEvent("CharactersButtonClicked_Menu");
        loadingGO.SetActive(true);
        // Clearing the static flag makes the first start menu appear again when this scene is next
        // loaded.
        helpShown = false;
        SceneManager.LoadScene("CharSelection");
    }

    public void FacebookAction() {
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("FacebookFanButtonClicked_Menu");
        }
        // Opens the page in the native app when its package is installed, and otherwise in the
        // browser.
        if (Utilities.checkPackageAppIsPresent ("com.facebook.katana")) {
            Application.OpenURL ("fb://page/100000000000000");
        }
        else {
            Application.OpenURL ("https://facebook.com/Example-Runner-100000000000000");
        }
    }

    /// <summary>
    /// Both ways of dismissing the continue offer, timing out or declining, lead straight to the
    /// end-of-round menu. The timeout waits 0.2 seconds first.
    /// </summary>
    public void TimeOutFromRewarded() {
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("RewardedDialog_TimeOut");
        }
        rewardedDialog.SetActive (false);
        StartCoroutine ("ShowGameOverMenu", 0.2f);
    }
    
    public void RewardedNoThanks() {
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("RewardedDialog_NoThanks");
        }
        rewardedDialog.SetActive (false);
        StartCoroutine ("ShowGameOverMenu", 0f);
    }

    public void ContinueFromRewarded() {
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("RewardedDialog_Continue");
        }
        
        rewardedDialog.SetActive (false);


        // Revives the player. It resets the character, lifts it half a unit, clears its rotation,
        // freezes speed and animation, re-enables physics and restores the camera distance.
        playerTrans.GetComponent<MyPlayer> ().ResetToOrigPos ();
        goingDown = false;
        Vector3 pos = playerTrans.position;
        pos.y += 0.5f;
        playerTrans.position = pos;
        playerTrans.rotation = Quaternion.identity;

        speed = 0;
        playerAnimator.speed = 0;
        playerRB.isKinematic = false;

        playerTrans.GetComponent<MyPlayer> ().headParticle.SetActive (false);
        playerAnimator.SetInteger ("state", 0);
        FindObjectOfType<CameraFollow> ().yDistance = 4;
        
        // Clears obstacles, but not pickups or score points, from the first two active tiles so
        // the revived player does not die again at once. This relies on at least two tiles being
        // active, which Start's five-tile setup provides.
        WorldTile wt = activeWorldTiles [0].GetComponent<WorldTile> ();
        while (wt.obstacles.Count > 0) {
            Obstacle ob = wt.obstacles [0];
            ob.gameObject.SetActive (false);
            wt.obstacles.RemoveAt (0);
        }
        
        wt = activeWorldTiles [1].GetComponent<WorldTile> ();
        while (wt.obstacles.Count > 0) {
            Obstacle ob = wt.obstacles [0];
            ob.gameObject.SetActive (false);
            wt.obstacles.RemoveAt (0);
        }

        watchedRewardedAds = true;
        // The remaining state changes wait one frame. During that frame bGameOver stays set, so
        // FixedUpdate does not move the player while the repositioning settles.
        StartCoroutine ("ContinueFromRewarded2");
    }

    IEnumerator ContinueFromRewarded2 () {
        yield return null;
        bGameOver = false;
        // Clearing bGameOver lets FixedUpdate move the player again and lets a later death trigger
        // ShowGameOver. Speed restarts from startSpeed instead of the speed reached before dying.
        playerAnimator.SetInteger ("state", 0);
        AudioManager.Instance.PlayJumpAudioClip ();
        PlayBackgroundMusic ();
        speed = startSpeed;
    }

    /// <summary>
    /// Undoes both halves of PauseButtonAction: the paused flag and the zero time scale.
    /// </summary>
    public void ContinueFromPaused() {
        paused = false;
        Time.timeScale = 1;
    }

    public void PauseButtonAction() {
        AudioManager.Instance.PlayButton1AudioClip();
        if (GameSettings.firebaseAvailable) {
            FirebaseAnalytics.LogEvent("PauseAction");
        }
        // A time scale of zero also stops FixedUpdate from being called, while the paused flag
        // keeps it idle if time resumes before ContinueFromPaused.
        Time.timeScale = 0;
        paused = true;
        pauseDialog.SetActive(true);
    }

    public void ShowHelpNext () {
        // Makes the next load of this scene show the first start menu again.
        helpShown = false;
    }
}
