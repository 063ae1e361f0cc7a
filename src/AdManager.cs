using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour, IUnityAdsListener
{   
    public static AdManager instance;
    public string googlePlayId = "YOUR_GOOGLE_PLAY_GAME_ID";
    public string appleAppStoreId = "YOUR_APPLE_APP_STORE_GAME_ID";
    public bool testMode = true;
    public bool waitingForBanner;

    public delegate void RewardForAd();
    public delegate void NotRewardForAd();

    /// <summary>
    /// Static events outlive scenes, so subscribers have to unsubscribe themselves.
    /// </summary>
    public static event RewardForAd onReward;
    public static event RewardForAd onSkipReward;

    void Awake() {
        // The first instance survives scene loads and becomes the static instance; a later copy
        // (the menu loaded again) destroys itself, so one ad is heard once.
        DontDestroyOnLoad(gameObject);
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Set up the Placements and the Ad Unit IDs. 
        Advertisement.AddListener(this);

        // Initialization uses only the Google Play id.
        Advertisement.Initialize(googlePlayId, testMode);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// If the rewarded placement is not ready, the reward is granted at once, without an ad.
    /// </summary>
    public void ShowRewardedVideo()
    {
        // Check if UnityAds ready before calling Show method:
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo");
        }
        else
        {
            // Throws if no handler is subscribed to onReward.
            onReward();
            Debug.Log("Rewarded video is not ready at the moment! Please try again later!");
        }
    }

    public void ShowInterstitialAd()
    {
        // Check if UnityAds ready before calling Show method:
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            Debug.Log("Interstitial ad not ready at the moment! Please try again later!");
        }
    }

    public void ShowBanner()
    {
        Advertisement.Banner.SetPosition(BannerPosition.TOP_CENTER);
        // Cleared by HideBanner, so hiding before initialization finishes cancels the pending
        // show.
        waitingForBanner = true;
        StartCoroutine(ShowBannerWhenInitialized());
    }

    public void HideBanner()
    {
        waitingForBanner = false;
        Advertisement.Banner.Hide();
    }

    IEnumerator<WaitForSeconds> ShowBannerWhenInitialized()
    {
        // Checks every 0.5 s until the SDK is initialized or the banner is no longer wanted.
        while (!Advertisement.isInitialized && waitingForBanner)
        {
            yield return new WaitForSeconds(0.5f);
        }
        if (waitingForBanner)
        {
            Advertisement.Banner.Show("Top");
        }
    }

    /// <summary>
    /// Only the rewarded video's end counts. Finished and Failed both grant the reward. Only Skipped
    /// raises onSkipReward.
    /// </summary>
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        if (placementId != "rewardedVideo")
        {
            return;
        }
        // Define conditional logic for each ad completion status:
        if (showResult == ShowResult.Finished)
        {
            // Reward the user for watching the ad to completion.
            onReward();
        }
        else if (showResult == ShowResult.Skipped)
        {
            // Do not reward the user for skipping the ad.
            onSkipReward();
        }
        else if (showResult == ShowResult.Failed)
        {
            Debug.LogWarning("The ad did not finish due to an error.");
            onReward();
        }
    }

    public void OnUnityAdsReady(string placementId)
    {
    }
public void OnUnityAdsDidError(string message)
    {
    }
// Срабатывает, когда показ видеоролика начинает проигрываться
    public void OnUnityAdsDidStart(string placementId)
    {
    }

    /// <summary>
    /// Unregisters so the SDK stops calling back into a destroyed object.
    /// </summary>
    public void OnDestroy()
    {
        // Clean up the event listeners and objects you created
        Advertisement.RemoveListener(this);
    }

}
