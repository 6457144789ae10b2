/*
 * Offers the practice game earnings either plainly or after a rewarded ad. No grants the plain
 * reward at once. Yes only starts an ad, and the bonus path runs when the ad reports Finished. Any
 * destruction without a grant falls back to the plain reward in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PracticeBonusPopup : MonoBehaviour
{

    private Button yesButton;
    private Button noButton;

    private int playedCount;
    private double rewardAmount;
    private bool rewardGiven = false;
    private PracticeManager practiceManager;
    
    void Start()
    {        
        noButton = transform.Find("NoButton").GetComponent<Button>();
        yesButton = transform.Find("YesButton").GetComponent<Button>();
        noButton.onClick.AddListener(() => { OnReject(); });
        yesButton.onClick.AddListener(() => { ShowRewardedAd(); });        
        practiceManager = ManagerHelper.PracticeManager;
    }


    public void SetRewardData(int count, double amount)
    {
        playedCount = count;
        rewardAmount = amount;
        string desc = "You played ";
        desc += count;
        desc += " practice game";
        // Pluralises the text, e.g. 1 gives "You played 1 practice game and earned:" and 3 gives
        // "...3 practice games...".
        if (playedCount > 1)
        {
            desc += "s";
        }
        desc += " and earned:";

        transform.Find("Desc").GetComponent<Text>().text = desc;
        transform.Find("Reward").GetComponent<Text>().text = Utility.ShortenNumber(amount);
    }


    void OnSuccess()
    {        
        practiceManager.OnPracticeBonusReward(playedCount, rewardAmount, yesButton.transform.position);
        rewardGiven = true;
        Destroy(this.gameObject);
    }

    void OnReject()
    {        
        practiceManager.GivePracticeReward(playedCount, rewardAmount, noButton.transform.position);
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
        // When no ad is ready the Yes button does nothing and the popup stays open.
        if (AppodealManager.instance.IsAdReady())
        {        
            Analytics.CustomEvent("practiceRewardVideo");            
            AdOptions options = new AdOptions { resultCallback = HandleShowResult };
            AppodealManager.instance.ShowRewardedAd(options);
            return true;
        }
        return false;
    }

    private void HandleShowResult(AdResult result)
    {
        // Results other than Finished are ignored, so the popup stays until No is pressed or it is
        // destroyed.
        switch (result)
        {
            case AdResult.Finished:         
                OnSuccess();
                break;
        }
    }
}
