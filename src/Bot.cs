/*
 * Bot acts once per second of accumulated frame time and buys the next upgrade whenever total
 * skill points strictly exceed its cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bot : MonoBehaviour
{
    float secondCounter = 0;
    float clickPerSecond = 5;


    void Update()
    {
        secondCounter += Time.deltaTime;
        if(secondCounter > 1)
        {
            // Subtracting instead of zeroing keeps the overshoot, so a count of 1.3 seconds leaves
            // 0.3 toward the next tick.
            secondCounter -= 1;
            CheckUpgrades();
        }

    }

    private void ClickScreen()
    {
        for (int i = 0; i < clickPerSecond; i++)
        {

        }
    }

    private void CheckUpgrades()
    {
        if(ManagerHelper.ScoreManager.GetTotalSkillPoint() > ManagerHelper.UpgradeManager.GetNextUpgrade().Cost)
        {
            ManagerHelper.UpgradeManager.buyUpgrade(ManagerHelper.UpgradeManager.GetNextUpgrade().Id);
        }
    }











}
