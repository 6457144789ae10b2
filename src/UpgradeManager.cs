/*
 * Tracks which upgrades are bought, applies their bonuses to the score and task managers, and
 * shows a badge counting affordable ones. Only ids are saved, so Awake loads the id list and
 * replays each bought upgrade's bonus. buyUpgrade spends cash through ScoreManager, applies the
 * bonus and saves the list at once. Update refreshes the badge about once a second, and the list
 * is saved again when the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class UpgradeManager : MonoBehaviour {

    public GameObject notifObj;

    public List<Upgrade> allUpgrades;
    private List<Upgrade> availableUpgrades;
    private List<int> boughtUpgrades;

    private double spentCashOnUpgrades;

    private ScoreManager scoreManager;

    /// <summary>
    /// Holds 100 only until Awake replaces it with the size of allUpgrades.
    /// </summary>
    private int totalUpgradeCount = 100;
    private float upgradeCheckTimer = 1f;

    private void Awake() {
        scoreManager = ManagerHelper.ScoreManager;

        // A copy, so removing bought upgrades leaves allUpgrades intact for id lookups.
        availableUpgrades = new List<Upgrade>(allUpgrades);
        // Null when no upgrade file exists yet; the else branch then creates an empty list so
        // later purchases can be recorded.
        boughtUpgrades = CounterSerializer.LoadUpgradeData();

        totalUpgradeCount = allUpgrades.Count;

        if(boughtUpgrades != null && boughtUpgrades.Count > 0) {
            foreach (int upId in boughtUpgrades) {
                // Each saved id is looked up among the upgrades still available, so a repeated id
                // is only applied once, assuming ids in allUpgrades are unique; an id found there
                // no more is skipped.
                Upgrade upgradeRef = getUpgradeByIdFromAvailableList(upId);
                if (upgradeRef == null)
                    continue;

                availableUpgrades.Remove(upgradeRef);

                AddUpgradeBonus(upgradeRef);

                // Rebuilds the spent total from costs; for example, two saved upgrades costing 50
                // and 200 give 250.
                SpentCashOnUpgrades += upgradeRef.Cost;
            }
        } else {
            boughtUpgrades = new List<int>();
        }
        
    }

    private void Update() {
        upgradeCheckTimer -= Time.deltaTime;

        if(upgradeCheckTimer < 0) {
            UpdateUpgradeNotification();
            // The timer resets to a full second instead of carrying over the overshoot, so each
            // check lands slightly more than one second after the last.
            upgradeCheckTimer = 1f;
        }
    }

    private void UpdateUpgradeNotification() {
        int affordable = 0;

        foreach(Upgrade up in availableUpgrades) {
            // The comparison is strict, so with 100 cash an upgrade costing 100 is not counted.
            if(scoreManager.GetTotalCash() > up.Cost) {
                affordable++;
            }
        }

        if (affordable > 0) {
            notifObj.SetActive(true);

            notifObj.transform.Find("UpgradeNotifText").GetComponent<TextMeshProUGUI>().text = affordable.ToString();
        } else {
            notifObj.SetActive(false);
        }
    }

    public List<Upgrade> AvailableUpgrades {
        get => availableUpgrades;
    }

    public double SpentCashOnUpgrades {
        get => spentCashOnUpgrades;
        set => spentCashOnUpgrades = value;
    }

    public bool buyUpgrade(int id) {

        Upgrade upg = getUpgradeById(id);

        // SpendCash both checks and deducts; on false nothing here changes and the caller gets
        // false.
        if (scoreManager.SpendCash(upg.Cost)) {

            AddUpgradeBonus(upg);
            // Records the id, removes the upgrade from the available list and saves immediately,
            // so the purchase is on disk before OnDestroy runs.
            ProcessUpgrade(upg);

            spentCashOnUpgrades += upg.Cost;

            return true;
            
        } else {
            return false;
        }
        
    }

    private void SaveUpgrades() {
        CounterSerializer.SaveUpgradeData(boughtUpgrades);
    }

    /// <summary>
    /// Types matched by no branch apply no bonus; BOTH_MULTIPLY_ALL feeds the same value to the
    /// task multiplier and all three score multipliers.
    /// </summary>
    public void AddUpgradeBonus(Upgrade upgrade) {
        if (upgrade.Type == UpgradeEnum.SKILL_PER_SECOND_MULTIPLIER) {
            scoreManager.AddSkillPerSecondMultiplier(upgrade.Value);

        } else if(upgrade.Type == UpgradeEnum.SKILL_PER_TAP_MULTIPLIER) {
            scoreManager.AddSkillPerTapMultiplier(upgrade.Value);

        } else if (upgrade.Type == UpgradeEnum.CASH_PER_SECOND_MULTIPLIER) {
            scoreManager.AddCashPerSecondMultiplier(upgrade.Value);

        } else if (upgrade.Type == UpgradeEnum.SKILL_PER_SECOND_ADD) {
            scoreManager.IncreaseSkillPerSecond(upgrade.Value);

        } else if (upgrade.Type == UpgradeEnum.CASH_PER_SECOND_ADD) {
            scoreManager.IncreaseCashPerSecond(upgrade.Value);

        } else if (upgrade.Type == UpgradeEnum.BOTH_PER_TASK_MULTIPLIER) {
            ManagerHelper.TaskManager.AddTaskMultiplier(upgrade.Value);

        } else if (upgrade.Type == UpgradeEnum.BOTH_MULTIPLY_ALL) {
            ManagerHelper.TaskManager.AddTaskMultiplier(upgrade.Value);
            scoreManager.AddSkillPerTapMultiplier(upgrade.Value);
            scoreManager.AddSkillPerSecondMultiplier(upgrade.Value);
            scoreManager.AddCashPerSecondMultiplier(upgrade.Value);

        }
    }

    /// <summary>
    /// Searches every upgrade, bought or not, and returns the first match or null.
    /// </summary>
    public Upgrade getUpgradeById(int id) {

        foreach(Upgrade up in allUpgrades) {
            if(up.Id == id) {
                return up;
            }
        }

        return null;
    }

    public Upgrade getUpgradeByIdFromAvailableList(int id) {

        foreach (Upgrade up in availableUpgrades) {
            if (up.Id == id) {
                return up;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts entries in the bought-id list, which holds the loaded ids plus purchases made since.
    /// </summary>
    public int GetBoughtUpgradeCount() {
        return boughtUpgrades.Count;
    }

    private void ProcessUpgrade(Upgrade upgrade) {

        boughtUpgrades.Add(upgrade.Id);

        availableUpgrades.Remove(upgrade);

        SaveUpgrades();
    }

    public Upgrade GetNextUpgrade() {
        // Returns the first upgrade still available, in allUpgrades' order; at least one must
        // remain, or the index throws.
        return availableUpgrades[0];
    }

    public int GetTotalUpgradeCount() {
        return totalUpgradeCount;
    }

    private void OnDestroy() {
        SaveUpgrades();
    }
}
