using System.Linq;
using UnityEngine;

/// <summary>
/// Persistent singleton that coordinates the ad networks. YouAppi is the only network whose code the
/// game holds; the others in the adnetwork_*_int order are passed over.
/// </summary>
public class Ads : MonoBehaviour {
    public static Ads Instance;

    static string[] networks = { "pokkt", "unity", "youappi", "admob", "mintegral" };
    string currentNetwork = "youappi";
    AdYouAppi adYouAppi = new AdYouAppi ();

    void Awake () {
        // As with AudioManager, the first instance survives scene loads and later copies remove
        // themselves.
        if (Instance == null) {
            this.gameObject.name = "Ads";
            DontDestroyOnLoad (this.gameObject);
            Instance = this;
            adYouAppi.initialize (this);
            adYouAppi.RequestRewarded ();
        }
        else {
            Destroy (this.gameObject);
        }
    }

    public bool RewardedAdsAvailable () {
        return adYouAppi.IsRewardedAvailable ();
    }

    public void ShowRewardedAd () {
        adYouAppi.ShowRewarded ();
    }

    public bool IsInterstitialAdsAvailable () {
        return adYouAppi.IsInterstitialAvailable ();
    }

    public void ShowInterstitialAds () {
        adYouAppi.ShowInterstitial ();
    }

    public void DelayedInitializeNextAdNetwork () {
        Invoke ("InitializeNextAdNetwork", 5f);
    }

    void InitializeNextAdNetwork () {
        // The networks come in the order of their adnetwork_*_int values; the search starts after
        // the one that failed and stops at the next one with code here.
        string[] order = networks.OrderBy (network => PlayerPrefs.GetInt ("adnetwork_" + network + "_int")).ToArray ();
        int index = System.Array.IndexOf (order, currentNetwork);
        do {
            index = (index + 1) % order.Length;
            Debug.Log ("Ads: next ad network " + order [index]);
        } while (order [index] != "youappi");
        currentNetwork = order [index];
        adYouAppi.RequestRewarded ();
    }
}
