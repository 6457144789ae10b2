/*
 * Offers the offline rewards at two choices and grants them exactly once. Yes grants them with
 * multiplier 2, No with multiplier 1. If the popup is destroyed any other way, for example by its
 * ten-second timeout, OnDestroy falls back to the multiplier 1 grant.
 */
using UnityEngine;
using UnityEngine.UI;


public class OfflineNotifierQuestion : MonoBehaviour
{
    private Button yesButton;
    private Button noButton;

    private bool rewardGiven = false;

    private double cashReward;
    private double skillReward;

    private ScoreManager scoreManager;

    private float countdownSeconds = 10;

    void Start()
    {
        noButton = transform.Find("NoButton").GetComponent<Button>();
        yesButton = transform.Find("YesButton").GetComponent<Button>();
        noButton.onClick.AddListener(() => { OnReject(); });
        yesButton.onClick.AddListener(() => {   OnSuccess(); });

        scoreManager = ManagerHelper.ScoreManager;
    }

    void Update()
    {        
        countdownSeconds -= Time.deltaTime;
        if (countdownSeconds < 0)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Must be called before a choice is made, otherwise both rewards are granted as 0.
    /// </summary>
    public void SetRewards(double skill, double cash)
    {
        skillReward = skill;
        cashReward = cash;
    }

    void OnSuccess()
    {              
        scoreManager.GiveOfflineRewards(skillReward, cashReward, 2);
        // Set before Destroy so the OnDestroy fallback does not grant the reward a second time.
        rewardGiven = true;
        ShowRewardedAd();
        Destroy(this.gameObject);
    }

    void OnReject()
    {       
        scoreManager.GiveOfflineRewards(skillReward, cashReward, 1);
        rewardGiven = true;
        Destroy(this.gameObject);
    }

    void OnDestroy()
    {
        if (!rewardGiven)
            OnReject();
    }

    public bool ShowRewardedAd()
    {
        return false;
    }
}
