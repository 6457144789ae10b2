/*
 * Lists the active daily missions as panels in the child grid, showing clamped progress, a reward
 * button once the limit is reached and a completed look once rewarded. Start marks the missions as
 * seen and builds the list. A reward click has the manager grant it and then rebuilds every panel,
 * so the new state is shown. Update shows the time remaining each frame and closes the popup when
 * less than three seconds remain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class MissionPopup : MonoBehaviour
{
    public GameObject missionUI;

    public Sprite missionCompletedSprite;

    private UIManager uiManager;
    private DailyMissionManager missionManager;

    private List<UserMission> missions;
    private TextMeshProUGUI timeDescription;

    // Use this for initialization
    void Start()
    {
        timeDescription = transform.Find("Timer").GetComponent<TextMeshProUGUI>();
        uiManager = ManagerHelper.UIManager;
        missionManager = ManagerHelper.DailyMissionManager;
        missionManager.SetMissionsSeen();
        ShowMissionUI();
    }  

    void ShowMissionUI()
    {
        missions = ManagerHelper.DailyMissionManager.GetActiveMissions();

        GridLayoutGroup grid = gameObject.GetComponentInChildren<GridLayoutGroup>();
        // clear existed childs
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (var mission in missions)
        {
            // The prefab is created at the popup's own position and then parented with
            // worldPositionStays false, so the grid lays it out.
            GameObject newMission = Instantiate(missionUI, transform.position, transform.rotation);
            newMission.transform.SetParent(grid.transform, false);
            newMission.transform.Find("Title").GetComponent<TextMeshProUGUI>().text = mission.Title;
            newMission.transform.Find("Desc").GetComponent<TextMeshProUGUI>().text = missionManager.GetMissionDescription(mission);
            newMission.transform.Find("Img").GetComponent<Image>().sprite = uiManager.GetUpgradeSprite(mission.ImgName);
            GameObject progress = newMission.transform.Find("Progress").gameObject;
            
            // Progress past the limit is shown as the limit, e.g. 12 of 10 reads "10 / 10".
            double value = Math.Min(mission.Progress, mission.Limit);
            progress.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = "" + value + " / " + mission.Limit;
            progress.GetComponent<TaskProgressBar>().SetCapacity(mission.Limit);
            progress.GetComponent<TaskProgressBar>().SetValue(value);
            
            // Rewarded missions take precedence over the limit check, so a claimed mission never
            // shows the reward button again.
            if (mission.IsRewarded)
            {                
                progress.SetActive(false);
                newMission.transform.Find("BtnReward").gameObject.SetActive(false);
                newMission.transform.Find("Completed").gameObject.SetActive(true);
                newMission.GetComponent<Image>().sprite = missionCompletedSprite;                
            }
            else if (value >= mission.Limit)
            {                                
                progress.SetActive(false);
                newMission.transform.Find("BtnReward").gameObject.SetActive(true);
                // The lambda captures this iteration's mission, so each button rewards its own
                // mission.
                newMission.transform.Find("BtnReward").GetComponentInChildren<Button>().onClick.AddListener(() => { OnRewardClick(mission); });
            }            
        }


    }

    void OnRewardClick(UserMission mission)
    {
        ManagerHelper.DailyMissionManager.RewardMission(mission);
        // Rebuilding destroys the old panels, taking their listeners with them, so a mission
        // cannot be claimed twice from stale buttons.
        ShowMissionUI();
    }

    void Update()
    {
        int timeInSec = (int)missionManager.GetRemainingTime().TotalSeconds;        
        // Closes the popup shortly before the missions reset, so the list does not stay on screen
        // past the end of the period.
        if (timeInSec < 3)
        {
            gameObject.GetComponent<BasePopup>().onClose();
        }
        timeDescription.text = Utility.ConvertSecondsToTimeDisplay(timeInSec);
    }
}
