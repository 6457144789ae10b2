/*
 * Shows the achievement list and a stats tab. Start reads the unlocked, available and rewarded id
 * lists from the stats manager into three queues, sizes the grid content and sets the progress
 * text. Update then builds up to five panels per frame, taking unlocked first, then available,
 * then rewarded. Once the grid has five children, further panels are built under a temporary
 * parent and held in a pool, and they are moved into the grid in one pass after every queue is
 * empty. Reward clicks use panelDict to destroy the right panel, and the tab buttons switch
 * between the achievement view and a stats view that is filled on each switch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System;
using System.Text;

public class AchievementPopup : MonoBehaviour
{
    public GameObject achievementUI;
    public Material passiveMaterial;
    public Sprite achievementCompletedSprite;
    public Sprite achievementTabSprite;
    public Sprite achievementTabSelectedSprite;

    public TextMeshProUGUI progressText;

    StatsManager statsManager;
    private GameObject achievementsParent;
    private GameObject statsParent;
    private GridLayoutGroup achievementGrid;

    [SerializeField]
    private GameObject contentParent;
    [SerializeField]
    private GameObject tempParent;

    /// <summary>
    /// Maps each achievement id to its built panel so OnRewardClick can destroy it; it is rebuilt
    /// in UpdateAchievementUI, and an id listed twice across the three lists would make Add throw.
    /// </summary>
    Dictionary<int,GameObject> panelDict = new Dictionary<int, GameObject>();

    /// <summary>
    /// Panels built under tempParent, waiting to be moved into the grid once all three queues are
    /// drained.
    /// </summary>
    Queue<GameObject> pool = new Queue<GameObject>();

    /// <summary>
    /// Achievements still waiting for a panel; Update drains them a few per frame.
    /// </summary>
    Queue<Achievement> unlockedQueue = new Queue<Achievement>();
    Queue<Achievement> availableQueue = new Queue<Achievement>();
    Queue<Achievement> rewardedQueue = new Queue<Achievement>();

    private void Start(){
        
        statsManager = ManagerHelper.StatsManager;
        achievementsParent = transform.Find("Achievements").gameObject;
        statsParent = transform.Find("Stats").gameObject;
        // Reserves room for 200 transforms so many pooled panels can be added without repeatedly
        // growing the hierarchy.
        tempParent.transform.hierarchyCapacity = 200;
        // Must run after statsManager is assigned above, since it reads the achievement lists from
        // it.
        UpdateAchievementUI();
    
    }

    private void Update() {
        // Nothing left to build: with an empty pool this returns at once, which is the usual case
        // on every later frame.
        if(unlockedQueue.Count + availableQueue.Count + rewardedQueue.Count == 0){
            if(pool.Count == 0){
                return;
            }

            // The content is switched off while the pooled panels are reparented and switched on
            // again afterwards, so the grid lays them out once it is active again.
            contentParent.SetActive(false);
            while(pool.Count > 0){
                GameObject placeholder = pool.Dequeue();
                placeholder.transform.SetParent(contentParent.transform);
            }
            contentParent.SetActive(true);
            return;
        }
        // Each pass takes from the first non-empty queue. For example, with 3 unlocked and 4
        // available, frame one builds 3 unlocked and 2 available, and frame two builds the last 2
        // available; leftover passes do nothing.
        for(int i = 0; i< 5; i++){
            if(unlockedQueue.Count > 0){
                SetAchievementUI(achievementGrid ,unlockedQueue.Dequeue(), "achievementCompleted");
            }
            else if(availableQueue.Count > 0){
                SetAchievementUI(achievementGrid ,availableQueue.Dequeue(), "achievementAvailable");
            }
            else if(rewardedQueue.Count > 0){
                SetAchievementUI(achievementGrid ,rewardedQueue.Dequeue(), "achievementRewarded");
            }
            
        }
    }

    private void UpdateAchievementUI(){

        // A null list from the stats manager becomes empty, so the counts and loops below still
        // work.
        List<int> availableAchievements = statsManager.AvailableAchievements ?? new List<int>();
        List<int> unlockedAchievements = statsManager.UnlockedAchievements ?? new List<int>();
        List<int> rewardedAchievements = statsManager.RewardedAchievements ?? new List<int>();

        // The total sets the content height and the progress denominator; with a cell height of
        // 100, spacing 10, top padding 20 and 30 achievements, the height is 100*30 + 10*30 + 20 =
        // 3320, one cell per row.
        int totalAchievements = availableAchievements.Count + unlockedAchievements.Count + rewardedAchievements.Count;

        //set dimensions of content according to achi count
        achievementGrid = contentParent.GetComponent<GridLayoutGroup>();
        (achievementGrid.transform as RectTransform).sizeDelta = new Vector2(0, achievementGrid.cellSize.y * totalAchievements + achievementGrid.spacing.y * totalAchievements + achievementGrid.padding.top);
        // Same capacity reserve as the temporary parent, since the grid ends up holding every
        // panel.
        achievementGrid.transform.hierarchyCapacity = 200;


        // Old panels are removed before the queues are refilled; Destroy takes effect at the end
        // of the frame.
        foreach (Transform child in achievementGrid.transform) {
            Destroy(child.gameObject);
        }

        // Fresh queues and map, so a second call does not keep entries from the last one.
        unlockedQueue = new Queue<Achievement>();
        rewardedQueue = new Queue<Achievement>();
        availableQueue = new Queue<Achievement>();
        panelDict = new Dictionary<int, GameObject>();

        // Panels come out in the order of the stats manager's lists, unlocked ones first.
        foreach(int id in unlockedAchievements){
            Achievement achi = statsManager.GetAchievementById(id);
            unlockedQueue.Enqueue(achi);
        }

        foreach(int id in availableAchievements){
            Achievement achi = statsManager.GetAchievementById(id);
            availableQueue.Enqueue(achi);
        }

        foreach(int id in rewardedAchievements){
            Achievement achi = statsManager.GetAchievementById(id);
            rewardedQueue.Enqueue(achi);
        }

        // Progress is rewarded over total; for example, 4 rewarded out of 30 gives "4/30".
        progressText.text = new StringBuilder().Append(rewardedAchievements.Count).Append("/").Append(totalAchievements).ToString();

    }

    void SetAchievementUI(GridLayoutGroup parentGrid,Achievement achi, string status){
          
  
        GameObject achiObject;

        // contentParent is the same object as the grid, so the first five panels appear in it at
        // once and later ones wait in the pool until Update moves them.
        if(contentParent.transform.childCount < 5){
            achiObject = Instantiate(achievementUI, parentGrid.transform);
        }
        else{
            //temporary parent
            achiObject = Instantiate(achievementUI, tempParent.transform);
            pool.Enqueue(achiObject);
        }              

        AchievementUI ui = achiObject.GetComponent<AchievementUI>();
        ui.SetTitle(achi.Title);
        ui.SetDescription(statsManager.GetAchievementDescription(achi));
        ui.SetIcon(achi.Image);

        // Progress is capped at the target; a status of 1500 against a Value of 1000 shows 1000 /
        // 1000.
        double value = Math.Min(statsManager.GetAchievementStatus(achi.Type), achi.Value);
        string barText = string.Empty;
        // Types in this list show shortened numbers on both sides; all others show the raw values.
        if(achi.Type == "totalSkillPoint" || achi.Type == "skillPerSecond" || achi.Type == "cashPerSecond" || achi.Type == "cashSpent" || achi.Type == "totalCashEarned"){
            barText = new StringBuilder(Utility.ShortenNumber(value)).Append(" / ").Append(Utility.ShortenNumber(achi.Value)).ToString();
        }
        else{
            barText = new StringBuilder(value.ToString()).Append(" / ").Append(achi.Value).ToString();
        }

        ui.SetProgressBar(barText, achi.Value, value);         
        
        // Available achievements keep the prefab's default look.
        if(status== "achievementAvailable"){

        }
        else if(status == "achievementCompleted"){
            achiObject.GetComponent<Image>().sprite = achievementCompletedSprite;
            ui.SetProgressBarActive(false);
            achiObject.transform.Find("BtnReward").gameObject.SetActive(true);
            // The lambda captures achi, so each button rewards the achievement its own panel
            // shows.
            achiObject.transform.Find("BtnReward").GetComponentInChildren<Button>().onClick.AddListener(()=> {OnRewardClick(achi.Id);});
        }
        else if(status == "achievementRewarded"){
            achiObject.GetComponent<Image>().sprite = achievementCompletedSprite;
            // A rewarded panel shows its progress bar and hides the reward button, while a
            // completed panel does the reverse.
            ui.SetProgressBarActive(true);
            achiObject.transform.Find("BtnReward").gameObject.SetActive(false);
        }

        panelDict.Add(achi.Id, achiObject);
    }

    void OnRewardClick(int id){
        statsManager.GiveAchievementReward(id);
        // The panel must have been built first, or the lookup throws; the count is then read again
        // from the stats manager, because the rewarded total has just changed.
        Destroy(panelDict[id]);
        SoundManager.instance.PlayUpgradeBuySound();
        progressText.text = new StringBuilder().Append(statsManager.GetRewardedAchievementCount()).Append("/").Append(statsManager.GetTotalAchievementCount()).ToString();
    }


    public void OnTypeButtonClick(string type){
        // Both tab buttons are found by path on every call, so renaming them in the hierarchy
        // breaks this method.
        GameObject achievementTabButton = transform.Find("Buttons/Achis").gameObject;
        GameObject statsTabButton = transform.Find("Buttons/Stats").gameObject;
        if(type == "Achievements"){
            achievementsParent.SetActive(true);
            statsParent.SetActive(false);

            achievementTabButton.GetComponent<Image>().sprite = achievementTabSelectedSprite;
            statsTabButton.GetComponent<Image>().sprite = achievementTabSprite;
        }
        else{
            achievementsParent.SetActive(false);
            statsParent.SetActive(true);

            achievementTabButton.GetComponent<Image>().sprite = achievementTabSprite;
            statsTabButton.GetComponent<Image>().sprite = achievementTabSelectedSprite;
            // Stats are filled only when the tab opens and are not refreshed while it stays open.
            ShowStats();
        }
    }

    void ShowStats(){
        // Each value label is found under a named row in the stats content and then its "Value"
        // child; a missing row makes Find return null.
        TextMeshProUGUI totalClickText = transform.Find("Stats/Viewport/Content/TotalClicks").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI mostclickText = transform.Find("Stats/Viewport/Content/MostClicks").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI totalCaseText = transform.Find("Stats/Viewport/Content/TotalCases").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI boughtUpgradeText = transform.Find("Stats/Viewport/Content/TotalUpgrades").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI unlockedAchi = transform.Find("Stats/Viewport/Content/TotalAchievements").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI totaleranedText = transform.Find("Stats/Viewport/Content/TotalEarnedCash").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI totalSpendText = transform.Find("Stats/Viewport/Content/TotalSpentCash").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI trainingCountText = transform.Find("Stats/Viewport/Content/TotalTraining").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI aimCountText = transform.Find("Stats/Viewport/Content/TotalAim").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI competitiveCountText = transform.Find("Stats/Viewport/Content/TotalCompetitive").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI streamCountText = transform.Find("Stats/Viewport/Content/TotalStream").Find("Value").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI totalVideoText = transform.Find("Stats/Viewport/Content/TotalVideos").Find("Value").GetComponent<TextMeshProUGUI>();

        totalClickText.text = statsManager.TotalClicks.ToString();
        mostclickText.text = statsManager.MostClicksInASecond.ToString();
        totalCaseText.text = statsManager.CollectedCases.ToString();
        // The bought-upgrade count comes from the upgrade manager, not the stats manager.
        boughtUpgradeText.text = ManagerHelper.UpgradeManager.GetBoughtUpgradeCount().ToString();
        unlockedAchi.text = statsManager.UnlockedAchievementCount.ToString();
        // Cash totals go through ShortenNumber, while the plain counters use ToString.
        totaleranedText.text = Utility.ShortenNumber(statsManager.TotalEarnedCash);
        totalSpendText.text = Utility.ShortenNumber(statsManager.TotalSpentCash);
        trainingCountText.text = statsManager.TotalTraining.ToString();
        aimCountText.text = statsManager.TotalAim.ToString();
        competitiveCountText.text = statsManager.TotalCompetitive.ToString();
        streamCountText.text = statsManager.TotalStream.ToString();
        totalVideoText.text = statsManager.TotalWatchedBonus.ToString();
    
    }
}
