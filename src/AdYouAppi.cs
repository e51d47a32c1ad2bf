/*
 * Wraps the YouAppi SDK for one rewarded video unit on behalf of an Ads object. initialize must
 * run first, because RequestRewarded builds the unit from the SDK instance it creates.
 * RequestRewarded then wires the unit's events and starts a load. A failed load passes control
 * back to Ads to try another network, a finished ad triggers a reload, and a reward is logged to
 * analytics and announced through EventManager. IsRewardedAvailable and ShowRewarded act only once
 * a unit exists.
 */
using YouAPPiSDK.Api;

public class AdYouAppi
{
	private Ads addelegate;

	private bool initialized;

	private bool rewardedAdsAvailable = true;

	private bool videoInterstitialReady;

	private YouAppi youAppi;

	private YARewardedVideoAd youAppiRewardedVideoAd;

	/// <summary>
	/// Only the first call has effect; later calls keep the original delegate and SDK instance.
	/// </summary>
	public void initialize(Ads del)
	{
		if (this.initialized)
		{
			return;
		}
		this.initialized = true;
		this.addelegate = del;
		this.youAppi = new YouAppi();
		UnityEngine.Debug.Log("Initialize YouAppi SDK");
		this.youAppi.initialize("YOUR_YOUAPPI_ACCESS_TOKEN", false);
		this.youAppi.ageRestrictedUser = true;
	}

	public void RequestRewarded()
	{
		// Calling this before initialize dereferences a null SDK field. Each call builds a new
		// unit with fresh handlers and repoints the field, which IsRewardedAvailable and
		// ShowRewarded then use.
		this.youAppiRewardedVideoAd = this.youAppi.rewardedVideo("shiva_jump_rewarded_ads");
		UnityEngine.Debug.Log("InitializeYouAppi: 3");
		this.youAppiRewardedVideoAd.LoadSuccess += delegate (object sender, AdUnitEventArg e)
		{
			UnityEngine.Debug.Log("## Rewarded video loaded successfully");
			this.rewardedAdsAvailable = true;
		};
		this.youAppiRewardedVideoAd.LoadFailure += delegate (object sender, ErrorEventArgs e)
		{
			UnityEngine.Debug.Log(string.Concat(new object[] { "## Failed loading rewarded video for reason: ", e._errorCode, " with error message: ", e._errorMessage }));
			// The failing unit is not reloaded here; Ads decides what to try next.
			this.addelegate.DelayedInitializeNextAdNetwork();
		};
		this.youAppiRewardedVideoAd.AdStarted += delegate (object sender, AdUnitEventArg e)
		{
			UnityEngine.Debug.Log("## Started playing rewarded video");
		};
		this.youAppiRewardedVideoAd.AdEnded += delegate (object sender, AdUnitEventArg e)
		{
			UnityEngine.Debug.Log("## Finished playing rewarded video");
			// Loading again after each ad keeps one ready for the next ShowRewarded.
			this.youAppiRewardedVideoAd.load();
		};
		this.youAppiRewardedVideoAd.Rewarded += delegate (object sender, AdUnitEventArg e)
		{
			UnityEngine.Debug.Log("## Reward event was called");
			if (GameSettings.firebaseAvailable)
			{
				Firebase.Analytics.FirebaseAnalytics.LogEvent("Rewarded_YouAppi");
			}
			AdgydeManager.Instance.LogEvent("Rewarded_YouAppi");
			// The reward itself is granted by listeners of this event; Firebase logging runs only
			// when GameSettings allows it.
			EventManager.TriggerEvent("RewardedFromVideoAd");
		};
		this.youAppiRewardedVideoAd.VideoStart += delegate (object sender, AdUnitEventArg e)
		{
			UnityEngine.Debug.Log("## VideoStart playing rewarded video");
		};
		this.youAppiRewardedVideoAd.VideoEnd += delegate (object sender, AdUnitEventArg e)
		{
			UnityEngine.Debug.Log("## VideoEnd playing rewarded video");
		};
		this.youAppiRewardedVideoAd.CardShow += delegate (object sender, AdUnitEventArg e)
		{
			UnityEngine.Debug.Log("## CardShow rewarded video");
		};
		this.youAppiRewardedVideoAd.CardClose += delegate (object sender, AdUnitEventArg e)
		{
			UnityEngine.Debug.Log("## CardClose rewarded video");
		};
		this.youAppiRewardedVideoAd.ShowFailure += delegate (object sender, ErrorEventArgs e)
		{
			UnityEngine.Debug.Log("## ShowFailure rewarded video");
		};
		this.youAppiRewardedVideoAd.AdClick += delegate (object sender, AdUnitEventArg e)
		{
			UnityEngine.Debug.Log("## AdClick rewarded video");
		};
		this.youAppiRewardedVideoAd.load();
	}

	public void RequestInterstitial()
	{
		UnityEngine.Debug.Log("YouAppi:RequestInterstitial");
	}

	public bool IsRewardedAvailable()
	{
		if (this.youAppiRewardedVideoAd != null)
		{
			return this.youAppiRewardedVideoAd.isAvailable();
		}
		return false;
	}

	public bool IsInterstitialAvailable()
	{
		UnityEngine.Debug.Log("YouAppi: IsInterstitialAvailable : " + videoInterstitialReady);
		return false;
	}

	public void ShowRewarded()
	{
		if (this.youAppiRewardedVideoAd != null)
		{
			this.youAppiRewardedVideoAd.show();
		}
	}

	public void ShowInterstitial()
	{
		UnityEngine.Debug.Log("YouAppi:ShowInterstitial()");
	}
}
