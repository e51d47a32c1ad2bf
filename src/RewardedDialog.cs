/*
 * Offers a rewarded video before a countdown bar runs out, and reports the outcome to
 * GameController: timeout, no thanks, or a granted reward. OnEnable refills the bar and subscribes
 * the listener that sets rewardNow. The WaitForRewardAds coroutine polls that flag and continues
 * the game once it is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RewardedDialog : MonoBehaviour
{
    public Image fillImage;

    float fill = 1.0f;
    float speed = 0.2f;

    private UnityAction adRewardedListener;
    bool rewardNow = false;

    void Awake()
    {
        // Built once so that OnEnable and OnDisable pass the same delegate, letting StopListening
        // remove what StartListening added.
        adRewardedListener = new UnityAction(RewardedFromVideoAd);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        fill = 1.0f;
        EventManager.StartListening("RewardedFromVideoAd", adRewardedListener);
    }

    void OnDisable()
    {
        EventManager.StopListening("RewardedFromVideoAd", adRewardedListener);
    }

    void RewardedFromVideoAd()
    {
        Debug.Log("RewardedFromVideoAd");
        rewardNow = true;
    }

    public System.Collections.IEnumerator WaitForRewardAds()
    {
        Debug.Log("WaitForRewardAds 1");
        while (!rewardNow)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Debug.Log("WaitForRewardAds 2");
        rewardNow = false;
        yield return new WaitForSeconds(0.1f);
        GameObject.FindObjectOfType<GameController>().ContinueFromRewarded();
    }

    // Update is called once per frame
    void Update()
    {
        // At 0.2 per second the bar drains from 1 to 0 in 5 seconds of scaled time. Once it
        // reaches 0, TimeOutFromRewarded is called on every frame while the dialog stays enabled.
        fill -= Time.deltaTime * speed;
        if (fill < 0.0f)
        {
            fill = 0.0f;
        }
        fillImage.fillAmount = fill;
        if (fill == 0.0f)
        {
            GameObject.FindObjectOfType<GameController>().TimeOutFromRewarded();
        }
        else if(Input.GetKeyUp(KeyCode.Escape))
        {
            GameObject.FindObjectOfType<GameController>().RewardedNoThanks();
        }
    }

    public void PlayRewardedVideoAction()
    {
        if (Ads.Instance.RewardedAdsAvailable())
        {
            // Waiting starts before the ad is shown; the coroutine stops if this object is
            // deactivated first.
            StartCoroutine("WaitForRewardAds");
            Ads.Instance.ShowRewardedAd();
        }
        else
        {
            GameObject.FindObjectOfType<GameController>().TimeOutFromRewarded();
        }
    }

    public void NoThanksAction()
    {
        GameObject.FindObjectOfType<GameController>().RewardedNoThanks();
    }
}
