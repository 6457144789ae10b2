/*
 * Unlocks menu buttons as the player's rank rises. Rank-up events from RankManager are handled
 * from Start until OnDestroy. Each unlock clears the button image's material and enables its
 * Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureUnlockManager : MonoBehaviour
{
    public GameObject gunUnlockButton;
    public GameObject practiceButton;
    public GameObject missionButton;

    void Start()
    {
        RankManager.OnRankUp += RankManager_OnRankUp;
    }

    void RankManager_OnRankUp(int rank)
    {
        CheckUnlocks(rank);
    }

    /// <summary>
    /// Thresholds are cumulative, so rank 4 enables all three buttons and also turns on the daily
    /// mission notification.
    /// </summary>
    public void CheckUnlocks(int rank)
    {
        if (rank >= 2)
        {
            EnableFeatureButton(gunUnlockButton);
        }
        if (rank >= 3)
        {
            EnableFeatureButton(practiceButton);
        }
        if (rank >= 4)
        {
            EnableFeatureButton(missionButton);

            ManagerHelper.DailyMissionManager.EnableNotificationObj();
        }
    }

    private void EnableFeatureButton(GameObject btn)
    {
        btn.GetComponent<Image>().material = null;
        btn.GetComponent<Button>().enabled = true;

    }

    void OnDestroy()
    {
        RankManager.OnRankUp -= RankManager_OnRankUp;
    }
}
