/*
 * Keeps one persistent ad object that sets up Unity Ads at start and shows full-screen, rewarded
 * and banner ads for other scripts. Awake keeps the first instance across scene loads and destroys
 * later copies, so callers reach it through the static Instance and check it for null first. A
 * rewarded show stores the reward type and amount and passes HandleShowResult as the result
 * callback. That handler maps the ad result to VideoResults and raises OnRewardedVideoCallBack
 * with the stored values. The full-screen methods at the end call Advertisement.Show directly.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; it stays null if no AdsManager has been loaded, which is why other
    /// scripts test it before every call.
    /// </summary>
    public static AdsManager Instance = null;

    [Header("Unity Ads")]
    [Space(15)]
    public string UnityAdsIds;

    /// <summary>
    /// Set true in Start before initialization runs, whatever the outcome of InitializingUnityAds.
    /// </summary>
    public static bool isInitialized;
    public bool isTestModeOn;
    private System.Collections.IEnumerator coroutine;
    /// <summary>
    /// Placement id used for rewarded readiness checks and shows; the skippable and full-screen
    /// paths use the default placement instead.
    /// </summary>
    private string UnityAds_zoneID = "rewardedVideo";

    private void Awake()
    {


        if (Instance == null)
        {
            Instance = this;
            // Keeps the object alive across scene loads, so Menu and gameplay in later scenes
            // reach the same instance.
            DontDestroyOnLoad(this);
        }
        else
        {
            // A second copy removes its whole GameObject, so Instance keeps pointing at the
            // original.
            Destroy(gameObject);
        }
    }

    #region Ad Events


    /// <summary>
    /// Listeners receive the mapped result plus the reward type and amount that were stored when
    /// the rewarded show began.
    /// </summary>
    public delegate void OnRewardedVideo(VideoResults result, Reward reward, int amount);

    public event OnRewardedVideo OnRewardedVideoCallBack;



    private VideoResults videoresult;
    private Reward reward;
    /// <summary>
    /// Set in ShowUnityAds_RewardedVideo and read back in HandleShowResult, so only one request's
    /// values are held at a time and a newer show overwrites them.
    /// </summary>
    private int rewardamount;
    #endregion
    #region Defualt Events

    void Start()
    {

        isInitialized = true;

        InitializingUnityAds();

      

    }

 

    // Update is called once per frame
    void Update()
    {


    }

    #endregion

    #region General Ads Methods

    /// <summary>
    /// Checks run in order: empty ID, unsupported platform, already initialized; each one logs and
    /// returns without calling Initialize.
    /// </summary>
    void InitializingUnityAds()
    {
        //Setup your individual gameIds for each platform
        string gameId = UnityAdsIds;

        if (string.IsNullOrEmpty(gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
            return;

        }

        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
            return;
        }

        if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
            return;
        }

        Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, isTestModeOn ? "enabled" : "disabled"));

        // Test mode uses the two-argument overload; otherwise the one-argument overload is used.
        if (isTestModeOn)
            Advertisement.Initialize(gameId, isTestModeOn);
        else
            Advertisement.Initialize(gameId);
    }

    bool hasUnityAds_SkippableVideo()
    {
        // Readiness of the default placement, checked only after initialization.
        return Advertisement.isInitialized && Advertisement.IsReady(); // nameing it into default video in unity ads
    }

    public  bool hasUnityAds_RewardedVideo()
    {
        
        return Advertisement.isInitialized && Advertisement.IsReady(UnityAds_zoneID);
    }

    public void ShowUnitySkippable()
    {
        if (!Advertisement.isInitialized)
            return;
        Advertisement.Show();
    }

    /// <summary>
    /// Polls once per frame until the default placement is ready, then shows it.
    /// </summary>
    private System.Collections.IEnumerator ShowAdWhenReady()
    {
        while (!Advertisement.IsReady())
        {
            yield return null;
        }

        Advertisement.Show();
    }

    public void ShowUnityAds_RewardedVideo(Reward rewardType, int valueOfReward)
    {
        if (!Advertisement.isInitialized)
            return;

        // If the placement is not ready, nothing is shown and no callback fires, so listeners the
        // caller just subscribed stay subscribed.
        if (Advertisement.IsReady(UnityAds_zoneID))
        {
            rewardamount = valueOfReward;
            reward = rewardType;
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Advertisement.Show(UnityAds_zoneID, options);
        }


    }

    /// <summary>
    /// Runs when the rewarded show ends; listeners get the reward and amount saved at show time and
    /// decide whether a non-Completed result grants anything.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.LogWarning("Video was completed.");
                videoresult = VideoResults.Completed;
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                videoresult = VideoResults.Skip;
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                videoresult = VideoResults.Failed;
                break;
        }

        // The null check skips raising the event when no script has subscribed.
        if (OnRewardedVideoCallBack != null)
            OnRewardedVideoCallBack(videoresult, reward, rewardamount);
    }

   
  
    #endregion


    public enum Reward
    {
        Cash,
        Gold,
        DoubleReward
    }


    public enum VideoResults
    {
        Completed,
        Failed,
        Skip
    }

    #region Intersitaial Ad Events
    /// <summary>
    /// Shows the default placement with no initialization or readiness check, unlike
    /// ShowUnitySkippable; GamePauseAd, GameFailAd, GameCompAd and Home below do the same.
    /// </summary>
    public void LoadingAd()
    {
            

            Advertisement.Show();
            
    }

    public void GamePauseAd()
    {
           
            Advertisement.Show();
            
    }

    public void GameFailAd()
    {
          
            Advertisement.Show();
            
    }

    public void GameCompAd()
    {
           
            Advertisement.Show();
          
    }

   

    public void Home()
    {
            Advertisement.Show();
    }

    public void ShowBanner()
    {
        Advertisement.Banner.Show();
    }

    public void HideBanner()
    {
        // Passing false hides the banner without destroying it.
        Advertisement.Banner.Hide(false);
    }
    #endregion

} // Main Class
