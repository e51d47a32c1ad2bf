/*
 * Keeps ad and promotion settings in PlayerPrefs and refreshes them from Firebase Remote Config.
 * The first instance survives scene loads and seeds PlayerPrefs with defaults. It then starts a
 * coroutine that waits on the fetched flag, checks Firebase dependencies, sets matching remote
 * defaults and fetches. The fetch continuation activates values and raises the flag; the coroutine
 * then copies each remote value into PlayerPrefs and saves. Regaining focus repeats the dependency
 * check and fetch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RemoteConfig : MonoBehaviour
{

    /// <summary>
    /// Singleton reference set by the first instance to wake; later copies destroy themselves in
    /// Awake.
    /// </summary>
    public static RemoteConfig Instance = null;

    /// <summary>
    /// Set from the fetch continuation and polled by CheckForFetchEvent. Nothing here resets it, so
    /// it only records that at least one fetch has finished.
    /// </summary>
    bool fetched = false;

    void Awake()
    {
        if (Instance == null)
        {
            this.gameObject.name = "RemoteConfig";
            // Persisting the object keeps the singleton and its coroutine alive across scene
            // loads; the rename gives it a fixed name.
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
            InitializeVariables();
        }
        else
        {
            // Any later instance, such as one in a reloaded scene, is removed so that only the
            // first does the setup.
            Destroy(this.gameObject);
        }
    }

    public void JustInit()
    {

    }

    /// <summary>
    /// Each time the app regains focus, a new fetch runs. CheckForFetchEvent has already finished
    /// after the first fetch, so these later fetches activate values without a new copy into
    /// PlayerPrefs.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            CheckFirebaseAndFetch();
        }
    }

    void InitializeVariables()
    {
        Debug.Log("RemoteConfig:InitializeVariables 1");
        // set some default values before fetching null value

        if (PlayerPrefs.GetInt("interstitial_ads_interval", 0) == 0)
        {
            PlayerPrefs.SetInt("interstitial_ads_interval", 3);
        }

        if (PlayerPrefs.GetInt("adnetwork_unity_interstitial_int", 0) == 0)
        {
            PlayerPrefs.SetInt("adnetwork_unity_interstitial_int", 1);
        }
        if (PlayerPrefs.GetInt("adnetwork_admob_interstitial_int", 0) == 0)
        {
            PlayerPrefs.SetInt("adnetwork_admob_interstitial_int", 2);
        }
        if (PlayerPrefs.GetInt("adnetwork_mintegral_interstitial_int", 0) == 0)
        {
            PlayerPrefs.SetInt("adnetwork_mintegral_interstitial_int", 3);
        }

        if (PlayerPrefs.GetInt("adnetwork_pokkt_int", 0) == 0)
        {
            PlayerPrefs.SetInt("adnetwork_pokkt_int", 1);
        }
        if (PlayerPrefs.GetInt("adnetwork_unity_int", 0) == 0)
        {
            PlayerPrefs.SetInt("adnetwork_unity_int", 2);
        }
        if (PlayerPrefs.GetInt("adnetwork_youappi_int", 0) == 0)
        {
            PlayerPrefs.SetInt("adnetwork_youappi_int", 3);
        }
        if (PlayerPrefs.GetInt("adnetwork_admob_int", 0) == 0)
        {
            PlayerPrefs.SetInt("adnetwork_admob_int", 4);
        }
        if (PlayerPrefs.GetInt("adnetwork_mintegral_int", 0) == 0)
        {
            PlayerPrefs.SetInt("adnetwork_mintegral_int", 5);
        }
        // The six promotion keys are seeded together, based only on the first link being empty.
        if (PlayerPrefs.GetString("promotion_news1_string", "").Length == 0)
        {
            PlayerPrefs.SetString("promotion_news1_string", "https://play.google.com/store/apps/details?id=com.zenlaro.solvino.bicycleracing");
            PlayerPrefs.SetString("promotion_news2_string", "https://play.google.com/store/apps/details?id=com.zenlaro.solvino.bicycle.blast");
            PlayerPrefs.SetString("promotion_news3_string", "https://play.google.com/store/apps/details?id=com.zenlaro.solvino.bicycle.blast");
            PlayerPrefs.SetString("promotion_news1_image_string", "https://promo.example/gimages/shivabicycleracing.jpg");
            PlayerPrefs.SetString("promotion_news2_image_string", "https://promo.example/gimages/shivabicycleblast.jpg");
            PlayerPrefs.SetString("promotion_news3_image_string", "https://promo.example/gimages/shivabicycleblast.jpg");
        }
        Debug.Log("RemoteConfig:InitializeVariables 2");

        // The coroutine starts before the fetch, so it is already waiting when fetched turns true.
        StartCoroutine("CheckForFetchEvent");
        Debug.Log("RemoteConfig:InitializeVariables 3");
        CheckFirebaseAndFetch();
        Debug.Log("RemoteConfig:InitializeVariables 4");
    }

    void CheckFirebaseAndFetch()
    {
        Debug.Log("RemoteConfig:CheckFirebaseAndFetch 1");
        PrintAllConfig();
        // The continuation runs as a task continuation rather than inside Unity's frame loop; the
        // only result it shares is the flag set in fetch.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                Debug.Log("RemoteConfig:CheckFirebaseAndFetch 2");
                // These defaults mirror the seeds in InitializeVariables and are what GetValue
                // returns for any key the fetch did not supply. Keep both lists in step.
                var defaults = new Dictionary<string, object>();
                Debug.Log("RemoteConfig:CheckFirebaseAndFetch 3");
                defaults.Add("interstitial_ads_interval", 3);
                defaults.Add("adnetwork_unity_interstitial_int", 1);
                defaults.Add("adnetwork_admob_interstitial_int", 2);
                defaults.Add("adnetwork_mintegral_interstitial_int", 3);
                defaults.Add("adnetwork_pokkt_int", 1);
                defaults.Add("adnetwork_unity_int", 2);
                defaults.Add("adnetwork_youappi_int", 3);
                defaults.Add("adnetwork_admob_int", 4);
                defaults.Add("adnetwork_mintegral_int", 5);
                Debug.Log("RemoteConfig:CheckFirebaseAndFetch 4");
                defaults.Add("promotion_news1_string", "https://play.google.com/store/apps/details?id=com.zenlaro.solvino.bicycleracing");
                defaults.Add("promotion_news2_string", "https://play.google.com/store/apps/details?id=com.zenlaro.solvino.bicycle.blast");
                defaults.Add("promotion_news3_string", "https://play.google.com/store/apps/details?id=com.zenlaro.solvino.bicycle.blast");
                defaults.Add("promotion_news1_image_string", "https://promo.example/gimages/shivabicycleracing.jpg");
                defaults.Add("promotion_news2_image_string", "https://promo.example/gimages/shivabicycleblast.jpg");
                defaults.Add("promotion_news3_image_string", "https://promo.example/gimages/shivabicycleblast.jpg");
                Debug.Log("RemoteConfig:CheckFirebaseAndFetch 5");
                Firebase.RemoteConfig.FirebaseRemoteConfig.SetDefaults(defaults);
                Debug.Log("RemoteConfig:CheckFirebaseAndFetch 6");
                fetch();
            }
            else
            {
                Debug.LogError(System.String.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }

    public void fetch()
    {
        Debug.Log("RemoteConfig:fetch 1");
        Debug.Log("RemoteConfig:fetch 2");
        // A zero cache expiration asks for fresh values on every call instead of reusing a cached
        // fetch.
        System.Threading.Tasks.Task fetchTask = Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(new System.TimeSpan(0));
        Debug.Log("RemoteConfig:fetch 3");
        fetchTask.ContinueWith((task =>
        {
            if (task.IsCanceled|| task.IsFaulted)
            {
                Debug.Log("RemoteConfig:fetch 4");
                Debug.Log("RemoteConfig fetch Failed");
            }
            else
            {
                Debug.Log("RemoteConfig:fetch 5");
                Debug.Log("RemoteConfig fetch Completed");
            }
            // Activation and the flag are set on failure too. CheckForFetchEvent therefore still
            // runs and copies the active values, which are the defaults above when nothing was
            // ever fetched.
            Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();
            fetched = true;
            Debug.Log("RemoteConfig:fetch 6");
        }));
        Debug.Log("RemoteConfig:fetch 7");
    }

    IEnumerator CheckForFetchEvent()
    {
        // WaitUntil checks the flag once per frame, so the PlayerPrefs writes below happen on the
        // main thread after the background fetch finishes.
        yield return new WaitUntil(() => fetched);

        // LongValue is narrowed with an unchecked cast, so a remote number outside the int range
        // wraps around instead of failing.
        PlayerPrefs.SetInt("adnetwork_unity_interstitial_int", (int)Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adnetwork_unity_interstitial_int").LongValue);
        PlayerPrefs.SetInt("adnetwork_admob_interstitial_int", (int)Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adnetwork_admob_interstitial_int").LongValue);
        PlayerPrefs.SetInt("adnetwork_mintegral_interstitial_int", (int)Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adnetwork_mintegral_interstitial_int").LongValue);

        PlayerPrefs.SetInt("adnetwork_pokkt_int", (int)Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adnetwork_pokkt_int").LongValue);
        PlayerPrefs.SetInt("adnetwork_unity_int", (int)Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adnetwork_unity_int").LongValue);
        PlayerPrefs.SetInt("adnetwork_youappi_int", (int)Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adnetwork_youappi_int").LongValue);
        PlayerPrefs.SetInt("adnetwork_admob_int", (int)Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adnetwork_admob_int").LongValue);
        PlayerPrefs.SetInt("adnetwork_mintegral_int", (int)Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("adnetwork_mintegral_int").LongValue);
        PlayerPrefs.SetInt("interstitial_ads_interval", (int)Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("interstitial_ads_interval").LongValue);
        PlayerPrefs.SetString("promotion_news1_string", Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("promotion_news1_string").StringValue);
        PlayerPrefs.SetString("promotion_news2_string", Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("promotion_news2_string").StringValue);
        PlayerPrefs.SetString("promotion_news3_string", Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("promotion_news3_string").StringValue);
        PlayerPrefs.SetString("promotion_news1_image_string", Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("promotion_news1_image_string").StringValue);
        PlayerPrefs.SetString("promotion_news2_image_string", Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("promotion_news2_image_string").StringValue);
        PlayerPrefs.SetString("promotion_news3_image_string", Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("promotion_news3_image_string").StringValue);
        // Save writes all the changes above to disk at once.
        PlayerPrefs.Save();

        PrintAllConfig();
    }

    void PrintAllConfig()
    {

    }
}
