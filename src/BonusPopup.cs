/*
 * Fills the bonus popup's description and multiplier label once on Start, then rewrites the ad
 * info line every frame from the bonus manager's remaining seconds. ShowAd asks the manager to
 * show a bonus ad and, when it reports failure, spawns a notification at the watch button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class BonusPopup : MonoBehaviour {
    
    TextMeshProUGUI adInfo, description, multiplierTxt;
    public GameObject notifAnim;
    BonusManager bonusManager;

    void Start () {

        adInfo = transform.Find("AdInfo").GetComponent<TextMeshProUGUI>();
        description = transform.Find("Desc").GetComponent<TextMeshProUGUI>();
        multiplierTxt = transform.Find("multiplierText").GetComponent<TextMeshProUGUI>();
        description.text = "Watch videos and get x" + AppodealManager.instance.GetSkillBonusMultiplier() + " Skill Points";
        bonusManager = AppodealManager.instance;

        // "and Cash" is added only when the cash multiplier is above 1, giving for example "Watch
        // videos and get x2 Skill Points and Cash for 4 hours! ...".
        if(bonusManager.GetCashBonusMultiplier() > 1){
            description.text += " and Cash";
        }
        
        description.text += " for 4 hours! You can extend this up to 24 hours by watching more!";
        multiplierTxt.text = "x" + AppodealManager.instance.GetSkillBonusMultiplier();
    }
	
    void Update () {
        float bonusDuration = bonusManager.GetRemainingSeconds();
        // Zero or negative remaining time means no bonus is running.
        if(bonusDuration <= 0){
            adInfo.text = "Watch a video now to get your Bonus!";
        }
        else{
            // Remaining seconds are rounded to an int by Convert.ToInt32 before being formatted
            // for display.
            adInfo.text = "x" + bonusManager.GetSkillBonusMultiplier() + 
                            " Bonus available for " + Utility.ConvertSecondsToTimeDisplay(Convert.ToInt32(bonusDuration)) + 
                            "\nWatch videos to extend!";
        }
    }

    public void ShowAd(){
        bool status = bonusManager.ShowBonusAd();
        if(status == false){
            GameObject notif = GameObject.Instantiate(notifAnim, transform.Find("WatchButton").transform.position, Quaternion.identity, transform);
            // Scaled up twice relative to the popup it is parented to.
            notif.transform.localScale = new Vector3(2f,2f,2f);
            notif.GetComponentInChildren<Text>().text = "Videos are not available right now";
        }
    }
}
