/*
 * Refreshes this button's multiplier label once per second with the shared bonus manager's skill
 * multiplier.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BonusButton : MonoBehaviour
{
    BonusManager bonusManager;
    float updateTimer = 1f;

    void Start(){
        bonusManager = AppodealManager.instance;
    }

    void Update()
    {
        updateTimer -= Time.deltaTime;
        // The timer starts at 1, so the first refresh comes after one second.
        if(updateTimer < 0){
            transform.Find("multiplierTxt").GetComponent<TextMeshProUGUI>().text = "x" + bonusManager.GetSkillBonusMultiplier();
            updateTimer = 1f;
        }    
    }
    
}
