/*
 * Offers a choice after a case: decline and take the normal rewards, or watch a rewarded ad for
 * double rewards. SetCaseData fills the case images and the single and doubled cash amounts. The
 * Yes button starts an ad, and only a Finished result grants double rewards; the No button grants
 * the normal ones. Both paths set rewardGiven and destroy the popup, and if it is destroyed any
 * other way first, OnDestroy grants the normal rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class CaseBonusPopup : MonoBehaviour
{

    Button yesButton, noButton;
    bool rewardGiven;
    int caseId;
    Image CaseImg;
    CaseManager caseManager;

    void Start(){
        noButton = transform.Find("NoButton").GetComponent<Button>();
        yesButton = transform.Find("YesButton").GetComponent<Button>();
        noButton.onClick.AddListener(() => { OnReject();});
        yesButton.onClick.AddListener(() => {ShowRewardedAd();});
        caseManager = ManagerHelper.CaseManager;
    }
    public void SetCaseData(int id, double amount){
        caseId = id;

        Sprite caseSprite =  ManagerHelper.CaseManager.GetCaseById(id).image;
        transform.Find("CaseBonus/InitReward/CaseImg").gameObject.GetComponent<Image>().sprite = caseSprite;
        transform.Find("CaseBonus/FinalReward/CaseImg").gameObject.GetComponent<Image>().sprite = caseSprite;
        transform.Find("CashBonus/InitReward/Text").GetComponent<Text>().text = Utility.ShortenNumber(amount);
        // The final amount is twice the initial one, so 500 shows as 500 and then 1000, both
        // shortened.
        transform.Find("CashBonus/FinalReward/Text").GetComponent<Text>().text = Utility.ShortenNumber(amount*2);
       
    }

    void OnSuccess(){
        caseManager.GiveDoubleCaseRewards(caseId, yesButton.transform.position);
         // rewardGiven is set before Destroy so OnDestroy does not grant a second reward.
         rewardGiven = true;
        Destroy(gameObject);
    }

    void OnReject(){
        caseManager.GiveCaseRewards(caseId, noButton.transform.position);
        rewardGiven = true;
        Destroy(gameObject);
    }

    void OnDestroy(){
        if(!rewardGiven){
            OnReject();
        }
    }

    /// <summary>
    /// Returns whether an ad was started; when none is ready nothing happens and the popup stays
    /// open.
    /// </summary>
    public bool ShowRewardedAd(){
        if(AppodealManager.instance.IsAdReady()){
            Analytics.CustomEvent("caseRewardVideo");
            AdOptions adOptions = new AdOptions();
            adOptions.resultCallback = HandleShowResult;
            AppodealManager.instance.ShowRewardedAd(adOptions);
            return true;
        }
        else{
            return false;
        }
    }

    void HandleShowResult(AdResult result){
        // Any other result grants nothing and leaves the popup open.
        if(result == AdResult.Finished){
            OnSuccess();
        }
    }
}
