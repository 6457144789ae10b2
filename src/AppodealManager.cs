/*
 * Runs Appodeal interstitial, banner and rewarded video ads on top of the bonus timer it inherits.
 * Start reads the stored consent flag, registers this object for rewarded video callbacks and
 * initializes the SDK, and banners are then shown or hidden on each scene change. A rewarded
 * video's finish callback only sets a flag, and the next Update hands AdResult.Finished to the
 * options passed to ShowRewardedAd. The bonus path wraps this with a handler that adds bonus time.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class AppodealManager : BonusManager, IRewardedVideoAdListener
{
    public static AppodealManager instance;
    string appKey = "YOUR_APPODEAL_APP_KEY";
    bool consentStatus;

    float adTimer = 15f;
    int interstitialCountdown = 2;

    AdOptions currentOptions;
    bool rewardPending;
    /// <summary>
    /// Keeps one instance across scenes; any later copy destroys its own game object.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }
    }

    protected override void Start()
    {
        base.Start();
        DontDestroyOnLoad(gameObject);
        // Reads the value GDPRPopup stores: 1 gives consent, while a missing key or any other
        // value gives none. Since initialize is only called here, consent given later takes effect
        // on the next launch.
        consentStatus = PlayerPrefs.GetInt("consentStatus", 0) == 1 ? true : false;
        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.setAutoCache(Appodeal.INTERSTITIAL, true);
        Appodeal.setAutoCache(Appodeal.REWARDED_VIDEO, true);
        Appodeal.setAutoCache(Appodeal.BANNER, true);

        Appodeal.disableLocationPermissionCheck();
        Appodeal.disableWriteExternalStoragePermissionCheck();
        Appodeal.muteVideosIfCallsMuted(true);
        UserSettings settings = new UserSettings();
        settings.setAge(20);
        settings.setGender(UserSettings.Gender.MALE);
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO, consentStatus);

        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }

    protected override void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
    {
        base.SceneManager_activeSceneChanged(arg0, arg1);
        // The banner shows in every scene except "main". ShowBanner does nothing if no banner is
        // loaded yet, and it is not retried.
        if(arg1.name != "main")
            ShowBanner();
        else
            HideBanner();
    }

    protected override void Update()
    {
        base.Update();
        // Delivers the result on the frame loop rather than inside the SDK callback that set the
        // flag.
        if(rewardPending)
        {
            currentOptions.resultCallback(AdResult.Finished);
            rewardPending = false;
        }
    }
    void ShowBanner()
    {
        if(Appodeal.isLoaded(Appodeal.BANNER))
        {
            Appodeal.show(Appodeal.BANNER_BOTTOM);
        }
    }

    void HideBanner()
    {
        Appodeal.hide(Appodeal.BANNER);
    }
    public void ShowInterstitial()
    {
        // The first two calls only count down, the third shows an ad if one is loaded, and the
        // counter stays at 0 so every later call can show one until ResetInterstitialCount
        // restores 2.
        if(interstitialCountdown > 0)
        {
            interstitialCountdown--;
        }
        else if(Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    public void ResetInterstitialCount()
    {
        interstitialCountdown = 2;
    }
    public override bool IsAdReady()
    {
        return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
    }

    public override bool ShowRewardedAd(AdOptions options)
    {
        if(IsAdReady())
        {
            // Stored so Update can call its resultCallback after the video finishes.
            currentOptions = options;
            Appodeal.show(Appodeal.REWARDED_VIDEO);
            return true;
        }

        return false;
    }

    public override bool ShowBonusAd()
    {
        if(IsAdReady())
        {
            AdOptions adOption = new AdOptions
            {
                resultCallback = HandleBonusResult
            };
            ShowRewardedAd(adOption);
            return true;
        }

        return false;
    }

    void HandleBonusResult(AdResult result)
    {
        switch(result)
        {
            case AdResult.Failed:
            case AdResult.Skipped:
                break;
            case AdResult.Finished:
                OnBonusSuccess();
                break;
        }
    }
    void OnBonusSuccess()
    {
        // Adds four hours and caps at 24 hours. For example, 22 h left gives 26 h, which is
        // clamped to 86400 seconds.
        bonusLeftSeconds = Mathf.Min(bonusLeftSeconds + 4 * 3600, 24 * 3600);
        TriggerBonusEvent();
        Analytics.CustomEvent("videoWatched");
    }

    public void onRewardedVideoLoaded(bool precache)
    {
    }

    public void onRewardedVideoFailedToLoad()
    {
    }

    public void onRewardedVideoShown()
    {
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        rewardPending = true;
    }

    public void onRewardedVideoClosed(bool finished)
    {
    }

    void OnDestroy()
    {
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
    }
}
