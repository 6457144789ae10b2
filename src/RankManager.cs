/*
 * Tracks the player's rank from total skill points, where each rank's Limit is the extra points
 * needed beyond the previous rank. Update polls the score about once a second. On a higher rank it
 * calls IncreaseRank with notification, which saves scores, logs an analytics event and shows the
 * rank-up panel. InitRank sets the rank on load without any of that. Both paths grant the reward
 * and achievement of every rank crossed, update the rank image and hide the progress bar at the
 * last rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class RankManager : MonoBehaviour {
    public delegate void RankEvent(int rank);
    public static event RankEvent OnRankUp;

    public GameObject rankImgContainer;
    public GameObject rankProgressBar;
    /// <summary>
    /// A value of 0 means below the first threshold; ranks are 1-based, so rank n is described by
    /// ranks[n - 1].
    /// </summary>
    private int currentRank = 0;

    public GameObject rankUpPanel;
    public List<Rank> ranks;

    /// <summary>
    /// Starts at 0, so the very first Update already checks the rank.
    /// </summary>
    private float rankCheckTimer = 0f;

    private ScoreManager scoreManager;

    private void Awake() {
        scoreManager = ManagerHelper.ScoreManager;
    }

    void Update() {
        rankCheckTimer -= Time.deltaTime;
        if (rankCheckTimer < 0f) {
            int newRank = CalculateRankFromSkillPoint(scoreManager.GetTotalSkillPoint());
            // Only rises are handled; a lower computed rank leaves the current rank unchanged.
            if (newRank > currentRank) {
                IncreaseRank(newRank, true);
            }

            rankCheckTimer = 1f;
        }
    }

    /// <summary>
    /// Granting starts from the current rank, so on a fresh instance every rank up to the loaded
    /// one has its reward and achievement given again, without the panel or the OnRankUp event.
    /// </summary>
    public void InitRank(double sp) {
        int newRank = CalculateRankFromSkillPoint(sp);
        IncreaseRank(newRank, false);
        ManagerHelper.FeatureUnlockManager.CheckUnlocks(newRank);
    }

    private void IncreaseRank(int newRank, bool notify) {
        // Sprites are looked up by name, so rank 3 asks for rank3.
        Sprite rankSprite = ManagerHelper.UIManager.GetRankSprite("rank" + newRank);

        if (notify) {
            //save progress
            ManagerHelper.ScoreManager.SaveScores();

            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add("rank", newRank);
            eventParams.Add("cash", ManagerHelper.ScoreManager.GetTotalCash());
            eventParams.Add("upgradePurchases", ManagerHelper.UpgradeManager.GetBoughtUpgradeCount());
            eventParams.Add("shopPurchases", ManagerHelper.IAPManager.GetPurchasedCount());
            Analytics.CustomEvent("rankUp", eventParams);

            // A rank with no Reward shows an empty description on the panel.
            string rewardStr = ranks[newRank - 1].Reward == null ? string.Empty : GetRewardDescription(ranks[newRank - 1].Reward);


            GameObject rankPanel = Instantiate(rankUpPanel);
            rankPanel.transform.SetParent(GameObject.Find("MainUI").transform, false);
            rankPanel.GetComponent<RankUpPanel>().SetData(rankSprite, ranks[newRank - 1].Name, rewardStr);
            if (OnRankUp != null) {
                OnRankUp(newRank);
            }
        }

        // Each crossed rank is handled in order, so going from rank 2 to rank 5 grants ranks 3, 4
        // and 5.
        for (int i = currentRank; i < newRank; i++) {
            GiveRankUpReward(i + 1);
            GiveRankAchievement(i + 1);
        }

        rankImgContainer.GetComponent<Image>().sprite = rankSprite;
        currentRank = newRank;

        if (currentRank == ranks.Count) {
            rankProgressBar.SetActive(false);
        }
    }

    /// <summary>
    /// Takes a 1-based rank and copies its reward's value and type into a new runtime Upgrade,
    /// which is handed to the upgrade manager.
    /// </summary>
    private void GiveRankUpReward(int index) {
        Rank rank = ranks[index - 1];
        if (rank.Reward != null) {
            Upgrade rankUpBonus = ScriptableObject.CreateInstance<Upgrade>();
            rankUpBonus.Value = rank.Reward.Value;
            rankUpBonus.Type = rank.Reward.Type;
            ManagerHelper.UpgradeManager.AddUpgradeBonus(rankUpBonus);
        }
    }

    /// <summary>
    /// Ranks 2 to 18 each unlock one achievement; rank 1 and any rank above 18 unlock none.
    /// </summary>
    private void GiveRankAchievement(int i) {
        if (i == 2) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_silver_ii);
        } else if (i == 3) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_silver_iii);
        } else if (i == 4) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_silver_iv);
        } else if (i == 5) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_silver_elite);
        } else if (i == 6) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_silver_elite_master);
        } else if (i == 7) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_gold_nova_i);
        } else if (i == 8) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_gold_nova_ii);
        } else if (i == 9) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_gold_nova_iii);
        } else if (i == 10) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_gold_nova_master);
        } else if (i == 11) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_master_guardian_i);
        } else if (i == 12) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_master_guardian_ii);
        } else if (i == 13) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_master_guardian_elite);
        } else if (i == 14) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_distinguished_master_guardian);
        } else if (i == 15) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_legendary_eagle);
        } else if (i == 16) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_legendary_eagle_master);
        } else if (i == 17) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_supreme_master_first_class);
        } else if (i == 18) {
            PlayServicesManager.instance.UnlockAchievement(GPGSIds.achievement_the_global_elite);
        }
    }

    /// <summary>
    /// Returns the highest rank whose cumulative threshold sp reaches. With limits 100, 200 and 400
    /// the thresholds are 100, 300 and 700, so 250 gives rank 1, 99 gives 0, and 700 or more gives
    /// 3, the rank count.
    /// </summary>
    private int CalculateRankFromSkillPoint(double sp) {
        for(int i = 1; i <= ranks.Count; i++) {
            if(sp < GetTotalSkillPointForRank(i)) {
                return i - 1;
            }
        }

        return ranks.Count;
    }

	public int GetCurrentRank() {
		return currentRank;
	}

	/// <summary>
	/// Points earned past the current rank's threshold. With limits 100, 200 and 400, a player at
	/// rank 1 with 250 points has 150 of the 200 needed for the next rank.
	/// </summary>
	public double GetCurrentRankProgress() {
		return scoreManager.GetTotalSkillPoint() - GetTotalSkillPointForCurrentRank();
	}

    private double GetTotalSkillPointForCurrentRank() {
        return GetTotalSkillPointForRank(currentRank);
    }

    /// <summary>
    /// Sums the first rank limits, so rank 0 gives 0.
    /// </summary>
    private double GetTotalSkillPointForRank(int rank) {
        double total = 0;
        for(int i = 0; i < rank; i++) {
            total += ranks[i].Limit;
        }
        return total;
    }

    /// <summary>
    /// The next rank's own limit, or 0 at the top rank.
    /// </summary>
    public double GetRequiredSkillPointForNextRank() {
        return currentRank < ranks.Count ? ranks[currentRank].Limit : 0;
    }

    /// <summary>
    /// Reward types other than the three handled here give an empty string.
    /// </summary>
    private string GetRewardDescription(RankUpgradeReward upgrade) {
        if (upgrade.Type == UpgradeEnum.SKILL_PER_SECOND_ADD) {
            return "You now make " + upgrade.Value.ToString() + " Skill Points per second!";
        } else if (upgrade.Type == UpgradeEnum.CASH_PER_SECOND_ADD) {
            return "You now make " + upgrade.Value.ToString() + " Cash per second!";
        } else if (upgrade.Type == UpgradeEnum.BOTH_MULTIPLY_ALL) {
            return "Cash and Skill Points you earn are now x" + upgrade.Value.ToString() + "!";
        }

        return string.Empty;

    }
}
