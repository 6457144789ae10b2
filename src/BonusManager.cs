/*
 * Tracks a timed bonus countdown and turns it into skill and cash multipliers, showing the time
 * left on the main scene's ad button. Start and each switch into the main scene look up the
 * button's text and notification object by hierarchy path. Update lowers bonusLeftSeconds by frame
 * time, but only while the main scene is active, so the countdown pauses elsewhere. It refreshes
 * the display about once a second. Upgrade flags raise the multiplier from 2 up to 5, and the cash
 * multiplier uses that value only after EnableCashBonus. The ad methods are virtual and return
 * false here, and TriggerBonusEvent raises OnBonusRewarded.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BonusManager : MonoBehaviour
{
    public delegate void BonusEvent();
    public static event BonusEvent OnBonusRewarded;

    [SerializeField] private TextMeshProUGUI remainingTimeText;
    [SerializeField] private GameObject bonusNotif;
    protected float bonusLeftSeconds;

    protected bool bonusForCash;
    protected bool isFirstUpgradePurchased;
    protected bool isSecondUpgradePurchased;
    protected bool isThirdUpgradePurchased;

    protected float defaultBonusMultiplier = 2.0f;

    private float updateTimer = 1f;
    /// <summary>
    /// Starts as the main scene name so that Update runs before any scene-change event has arrived.
    /// </summary>
    private string activeScene = GameSettings.mainSceneName;

    protected virtual void Start()
    {
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;

        // GameObject.Find returns null when the path does not exist, and the following .gameObject
        // then throws, so these paths must match the main scene hierarchy.
        bonusNotif = GameObject.Find("MainUI/BottomUI/LeftMenu/AdButton/BonusNotif").gameObject;
        remainingTimeText = GameObject.Find("MainUI/BottomUI/LeftMenu/AdButton").GetComponentInChildren<TextMeshProUGUI>();
    }

    protected virtual void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
    {
        // Recorded for every scene, not just the main one, so that Update can tell when to skip
        // its work.
        activeScene = arg1.name;
        if(arg1.name == GameSettings.mainSceneName)
        {
            // Fetches fresh references from the newly active main scene, because the ones found
            // earlier belong to a scene that is no longer active.
            bonusNotif = GameObject.Find("MainUI/BottomUI/LeftMenu/AdButton/BonusNotif").gameObject;
            remainingTimeText = GameObject.Find("MainUI/BottomUI/LeftMenu/AdButton").GetComponentInChildren<TextMeshProUGUI>();
        }
    }

    protected virtual void Update()
    {
        if (activeScene != GameSettings.mainSceneName)
            return;

        updateTimer -= Time.deltaTime;
        // This sits behind the scene check above, so bonus time only runs down while the main
        // scene is shown.
        bonusLeftSeconds -= Time.deltaTime;

        // Throttles the text and notification updates to roughly once per second, while the
        // countdown itself still moves every frame.
        if (updateTimer < 0)
        {
            if (bonusLeftSeconds > 0)
            {
                // Convert.ToInt32 rounds to the nearest whole number, so for example 59.7 seconds
                // left is displayed as 60.
                remainingTimeText.text = Utility.ConvertSecondsToTimeDisplay(Convert.ToInt32(bonusLeftSeconds));
                bonusNotif.SetActive(false);

            }
            else
            {
                // Between refreshes the value can drift up to about a second below zero; clamping
                // here stops the negative value from being kept.
                bonusLeftSeconds = 0;
                bonusNotif.SetActive(true);
            }
            updateTimer = 1.0f;
        }
    }

    protected void TriggerBonusEvent()
    {
        // The event is null when nothing has subscribed, so it is only invoked when at least one
        // handler is attached.
        if(OnBonusRewarded != null)
        {
            OnBonusRewarded();
        }
    }

    public virtual bool ShowBonusAd()
    {
        return false;
    }

    public virtual bool IsAdReady()
    {
        return false;
    }

    public virtual bool ShowRewardedAd(AdOptions options)
    {
        return false;
    }



    public void SetRemainingSeconds(float sec)
    {
        bonusLeftSeconds = sec;
    }

    public float GetRemainingSeconds()
    {
        return bonusLeftSeconds;
    }

    /// <summary>
    /// Returns the tier multiplier only while bonus time remains. For example, with the second
    /// upgrade bought it returns 4, and once the time has run out it returns 1.
    /// </summary>
    public float GetActiveSkillMultiplier()
    {
        if (bonusLeftSeconds > 0)
            return GetSkillBonusMultiplier();
        else
            return 1;
    }

    public float GetActiveCashMultiplier()
    {
        if (bonusLeftSeconds > 0)
            return GetCashBonusMultiplier();
        else
            return 1;
    }

    public float GetSkillBonusMultiplier()
    {
        // Checks the highest tier first, so purchase order does not matter: with both the first
        // and third upgrades bought, the result is 5.
        if (isThirdUpgradePurchased)
            return 5.0f;

        if (isSecondUpgradePurchased)
            return 4.0f;

        if (isFirstUpgradePurchased)
            return 3.0f;

        return defaultBonusMultiplier;
    }

    public float GetCashBonusMultiplier()
    {
        // Without EnableCashBonus, cash is never boosted. With it, cash uses the same tier value
        // as skill.
        if (bonusForCash)
            return GetSkillBonusMultiplier();
        else
            return 1;
    }

    public void AddFirstUpgrade()
    {
        this.isFirstUpgradePurchased = true;
        
    }

    public void AddSecondUpgrade()
    {
        this.isSecondUpgradePurchased = true;
    }

    public void AddThirdUpgrade()
    {
        this.isThirdUpgradePurchased = true;
    }

    public void EnableCashBonus()
    {
        this.bonusForCash = true;
    }



    /// <summary>
    /// activeSceneChanged is a static event, so the handler is removed here; otherwise the
    /// destroyed component would still be called on later scene changes.
    /// </summary>
    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
    }

}
