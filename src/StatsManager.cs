/*
 * Keeps lifetime player statistics and the achievement lists. Both are loaded from saves in Awake
 * and kept current by subscribing to events from the tap, task, case, practice, mission and bonus
 * managers. Counters are saved every 10 seconds, after most events and once more on destroy. Each
 * achievement id sits in one of three lists: available, unlocked but unclaimed, or rewarded. Once
 * a second, available achievements whose tracked statistic reaches their target move to unlocked
 * with a notification, and a badge shows the unlocked count. GiveAchievementReward then moves an
 * achievement to rewarded and pays cash with a flying animation.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class StatsManager : MonoBehaviour
{
    /// <summary>
    /// Raised on each case collection with the case id and that id's new total.
    /// </summary>
    public static event StatEvent OnCaseChanged;
    public delegate void StatEvent(int id, int value);

    public GameObject notifObj;
    public GameObject cashAnim;
    public GameObject cashTarget;

    public List<Achievement> allAchievements;
    /// <summary>
    /// Three id lists that split the achievements by state: not yet earned, earned but not claimed,
    /// and claimed.
    /// </summary>
    List<int> availableAchievements;
    List<int> unlockedAchievements;
    List<int> rewardedAchievements;

    int totalClicks;
    int mostClicksInASecond;

    int collectedCases;


    int totalAim,  totalCompetitive, totalStream;
    int totalWatchedBonus;
    int totalPractices;
    int totalMissions;
    Dictionary<int, int> collectedCaseCounts = new Dictionary<int, int>();





    UIManager uiManager;
    /// <summary>
    /// Counts down to the next achievement check and is reset to one second after each check.
    /// </summary>
    float achievementCheckTimer = 1f;

    void Awake()
    {
        InitStats();
        InitAchievements();
    }

    void InitStats()
    {
        SerializableStatsData statsData = CounterSerializer.LoadStatsData();
        if(statsData != null)
        {
            totalClicks = statsData.totalClicks;
            mostClicksInASecond = statsData.mostClicksInASecond;
            collectedCaseCounts = statsData.collectedCaseCounts;
            collectedCases = statsData.collectedCases;
            totalAim = statsData.totalAim;
            totalCompetitive = statsData.totalCompetitive;
            totalStream = statsData.totalStream;
            totalWatchedBonus = statsData.totalWatchedBonus;
            totalPractices = statsData.totalPractices;
            totalMissions = statsData.totalMissions;
        }

        // Seeds case ids 1 to 7 at zero so that += in OnCaseCollect and lookups in GetCaseProgress
        // find an entry for each of them; a loaded dictionary only gets its missing ids added.
        if (CollectedCaseCounts == null || CollectedCaseCounts.Count == 0)
        {
            CollectedCaseCounts = new Dictionary<int, int>();
            CollectedCaseCounts[1] = 0;
            CollectedCaseCounts[2] = 0;
            CollectedCaseCounts[3] = 0;
            CollectedCaseCounts[4] = 0;
            CollectedCaseCounts[5] = 0;
            CollectedCaseCounts[6] = 0;
            CollectedCaseCounts[7] = 0;

        }
        else
        {
            for (int i = 1; i <= 7; i++)
            {
                if (!CollectedCaseCounts.ContainsKey(i))
                {
                    CollectedCaseCounts[i] = 0;
                }
            }
        }

        // Saves stats every 10 seconds; OnTap and SetCurrentTPS do not save on their own, so their
        // changes are kept only when this timer or another save runs.
        ManagerHelper.TimerManager.CreateNewTimer(10f, SaveStats, true);
        // Every subscription here is removed in OnDestroy.
        BonusManager.OnBonusRewarded += OnBonusRewarded;
        TapManager.OnTapEvent += OnTap;
        TaskManager.OnTaskCompleted += OnTaskCompleted;
        CaseManager.OnCollect += OnCaseCollect;
        PracticeManager.OnPracticeComplete += OnPracticeComplete;
        DailyMissionManager.OnMissionRewarded += OnMissionRewarded;
    }

    void InitAchievements()
    {
        availableAchievements = new List<int>();
        SerializableAchievementData achievementData = CounterSerializer.LoadAchievementData();
        // Missing save data or missing lists fall back to empty lists.
        unlockedAchievements = achievementData != null && achievementData.Unlocked != null ? achievementData.Unlocked : new List<int>();
        rewardedAchievements = achievementData != null && achievementData.Rewarded != null ? achievementData.Rewarded : new List<int>();
        foreach (Achievement ach in allAchievements)
        {
            int id = ach.Id;
            // Only achievements that are neither unlocked nor rewarded are checked against their
            // targets.
            if (!UnlockedAchievements.Contains(id) && !RewardedAchievements.Contains(id))
            {
                AvailableAchievements.Add(id);
            }

            // achievementsById is created by its field initializer before Awake runs;
            // Dictionary.Add throws if two achievements share an Id.
            achievementsById.Add(id, ach);
        }
    }

    void Start()
    {

        // Fetched before the first CheckAchievements, which needs it to show notifications.
        uiManager = ManagerHelper.UIManager;
        CheckAchievements();
        UpdateAchievementNotification();

        // Posts the loaded case total through PlayServicesManager at launch; OnCaseCollect posts
        // it again after each collection.
        PlayServicesManager.instance.PostCaseScore(CollectedCases);
    }

    // Update is called once per frame
    void Update()
    {
        achievementCheckTimer -= Time.deltaTime;
        if (achievementCheckTimer < 0f)
        {
            CheckAchievements();
            UpdateAchievementNotification();
            achievementCheckTimer = 1f;
        }
    }

    void CheckAchievements()
    {
        bool newAchievementBeenEarned = false;
        // Builds a new list instead of removing entries from availableAchievements while iterating
        // over it.
        List<int> stillAvailable = new List<int>();
        foreach (int i in availableAchievements)
        {
            Achievement achi = GetAchievementById(i);
            // Status is read live, so an earnAchievement entry later in the same pass already
            // counts unlocks made earlier in that pass.
            double status = GetAchievementStatus(achi.Type);
            // Targets are inclusive: 100 clicks meets a target of 100.
            if (status >= achi.Value)
            {
                UnlockedAchievements.Add(i);
                Sprite image = achi.Image;
                uiManager.ShowNotification(image, "ACHIEVEMENT UNLOCKED!", "Unlocked " + achi.Title);
                newAchievementBeenEarned = true;
            }
            else
            {
                stillAvailable.Add(i);
            }
        }


        availableAchievements = stillAvailable;

        // Saves only when at least one achievement was unlocked in this pass.
        if (newAchievementBeenEarned)
        {
            SaveAchievements();
        }
    }

    void UpdateAchievementNotification()
    {
        // The badge counts only unlocked, unclaimed achievements; claimed ones leave this list.
        int unlockedCount = UnlockedAchievements.Count;
        if (unlockedCount > 0)
        {
            notifObj.SetActive(true);

            notifObj.transform.Find("AchiNotifText").GetComponent<TextMeshProUGUI>().text = unlockedCount.ToString();
        }
        else
        {
            notifObj.SetActive(false);
        }
    }

    /// <summary>
    /// Maps an achievement type string to the statistic it tracks; some types read this class's
    /// counters and others ask the score or upgrade managers.
    /// </summary>
    public double GetAchievementStatus(string type)
    {
        switch (type)
        {
            case "totalClick":
                return TotalClicks;

            case "clickPerSecond":
                return MostClicksInASecond;

            case "caseCollected":
                return CollectedCases;

            case "buyUpgrade":
                return ManagerHelper.UpgradeManager.GetBoughtUpgradeCount();

            case "earnAchievement":
                return UnlockedAchievementCount;

            case "totalSkillPoint":
                return ManagerHelper.ScoreManager.GetTotalSkillPoint();

            case "skillPerSecond":
                return ManagerHelper.ScoreManager.GetSkillPerSecond();

            case "totalCashEarned":
                return TotalEarnedCash;

            case "cashSpent":
                return TotalSpentCash;

            case "cashPerSecond":
                return ManagerHelper.ScoreManager.GetCashPerSecond();

            case "totalTraining":
                return TotalTraining;

            case "totalPracticeAim":
                return TotalAim;

            case "totalCompetitive":
                return TotalCompetitive;

            case "totalStream":
                return TotalStream;

            case "totalVideo":
                return TotalWatchedBonus;

            case "totalPractices":
                return TotalPractices;

            case "totalMissions":
                return TotalMissions;

            default:
                // Unknown types report 0, so they unlock only if their target is 0 or below.
                return 0;
        }
    }

    /// <summary>
    /// Builds display text from the same type strings; skill and cash targets go through
    /// Utility.ShortenNumber.
    /// </summary>
    public string GetAchievementDescription(Achievement achi)
    {
        switch (achi.Type)
        {
            case "totalClick":
                return "Click " + achi.Value + " Times";

            case "clickPerSecond":
                return "Click " + achi.Value + " Times In A Second";

            case "caseCollected":
                return "Collect " + achi.Value + " Cases";

            case "buyUpgrade":
                return "Buy " + achi.Value + " Upgrades";

            case "earnAchievement":
                return "Unlock " + achi.Value + " Achievements";

            case "totalSkillPoint":
                return "Earn " + Utility.ShortenNumber(achi.Value) + " Skill Points";

            case "skillPerSecond":
                return "Earn " + Utility.ShortenNumber(achi.Value) + " Skill Per Second";

            case "totalCashEarned":
                return "Earn " + Utility.ShortenNumber(achi.Value) + " Cash";

            case "cashSpent":
                return "Spend " + Utility.ShortenNumber(achi.Value) + " Cash";

            case "cashPerSecond":
                return "Earn " + Utility.ShortenNumber(achi.Value) + " Cash Per Second";

            case "totalTraining":
                return "Complete " + achi.Value + " Training Tasks";

            case "totalPracticeAim":
                return "Practice Your Aim " + achi.Value + " Times";

            case "totalCompetitive":
                return "Play Competitive " + achi.Value + " Times";

            case "totalStream":
                return "Stream CSGO " + achi.Value + " Times";

            case "totalVideo":
                return "Watch " + achi.Value + " Videos";

            case "totalPractices":
                return "Play " + achi.Value + " Practice Games";

            case "totalMissions":
                return "Complete " + achi.Value + " Missions";

            default:
                return "Description Unavailable";
        }
    }


    void OnTaskCompleted(int id)
    {
        // Task ids 1, 2 and 3 count as aim, competitive and stream; any other id only triggers the
        // save.
        switch (id)
        {
            case 1:
                TotalAim++;
                break;

            case 2:
                TotalCompetitive++;
                break;

            case 3:
                TotalStream++;
                break;
        }


        SaveStats();
    }

    void SaveStats()
    {
        CounterSerializer.SaveStatsData(TotalClicks, MostClicksInASecond, CollectedCaseCounts, CollectedCases, TotalAim, TotalCompetitive, TotalStream, TotalWatchedBonus, TotalPractices, TotalMissions);
    }

    void SaveAchievements()
    {
        CounterSerializer.SaveAchievementData(UnlockedAchievements, RewardedAchievements);
    }

    void OnTap(bool isCrit)
    {
        TotalClicks++;
    }

    void OnBonusRewarded()
    {
        TotalWatchedBonus++;
        SaveStats();
    }

    void OnCaseCollect(int id, int count)
    {
        // The id must already be a key, because += reads the entry first; ids 1 to 7 are seeded in
        // InitStats.
        CollectedCaseCounts[id] += count;
        CollectedCases += count;
        // Subscribers receive the id's new running count, not the amount just collected.
        OnCaseChanged(id, CollectedCaseCounts[id]);
        PlayServicesManager.instance.PostCaseScore(CollectedCases);
        SaveStats();

    }

    void OnMissionRewarded()
    {
        totalMissions++;
        SaveStats();
    }

    void OnPracticeComplete(int count)
    {
        totalPractices += count;
        SaveStats();
    }

    /// <summary>
    /// Keeps the highest rate seen, e.g. 8 followed by 5 leaves 8.
    /// </summary>
    public void SetCurrentTPS(int count)
    {
        if (count > mostClicksInASecond)
        {
            mostClicksInASecond = count;
        }
    }

    Dictionary<int, Achievement> achievementsById = new Dictionary<int, Achievement>();
    public Achievement GetAchievementById(int id)
    {
        // Throws KeyNotFoundException for an id that is not in allAchievements.
        return achievementsById[id];
    }

    /// <summary>
    /// Moves the id from unlocked to rewarded, saves, then pays the cash.
    /// </summary>
    public void GiveAchievementReward(int id)
    {
        Achievement achievement = GetAchievementById(id);
        UnlockedAchievements.Remove(id);
        RewardedAchievements.Add(id);
        SaveAchievements();
        // The reward scales with current cash income: a Reward of 30 at 5 cash per second pays 2 +
        // 150 = 152.
        double cashReward = 2 + achievement.Reward * ManagerHelper.ScoreManager.GetCashPerSecond();
        ManagerHelper.ScoreManager.AddCash(cashReward);

        AddRewardTween(cashReward);
    }

    void AddRewardTween(double reward)
    {
        // The animation starts at the first touch, or at the mouse position when there is no
        // touch.
        Vector2 touch;
        if (Input.touches.Length > 0)
        {
            touch = Input.GetTouch(0).position;
        }
        else 
        {
            touch = Input.mousePosition;
        }

        Vector3 pos = new Vector3(touch.x, touch.y);
        GameObject anim = GameObject.Instantiate(cashAnim, transform.position, transform.rotation);
        anim.transform.Find("CTText").GetComponent<Text>().text = Utility.ShortenNumber(reward);
        // Parented with worldPositionStays false; the next line then places it at the touch point.
        anim.transform.SetParent(GameObject.Find("MainUI").transform, false);
        anim.transform.position = new Vector3(pos.x, pos.y);
        // Moves to cashTarget in 0.8 seconds, then calls destroyObject on this game object with
        // the animation as its parameter.
        iTween.MoveTo(anim, iTween.Hash("position", cashTarget.transform.position, "time", .8f
            , "oncompleteparams", anim, "oncomplete", "destroyObject", "oncompletetarget", this.gameObject, "easetype", "easeInSine"));
    }

    public int GetCaseProgress(int id)
    {
        return CollectedCaseCounts[id];
    }

    private void OnDestroy()
    {
        BonusManager.OnBonusRewarded -= OnBonusRewarded;
        TapManager.OnTapEvent -= OnTap;
        TaskManager.OnTaskCompleted -= OnTaskCompleted;
        CaseManager.OnCollect -= OnCaseCollect;
        PracticeManager.OnPracticeComplete -= OnPracticeComplete;
        DailyMissionManager.OnMissionRewarded -= OnMissionRewarded;
        // Final save so that clicks counted since the last timer save are kept.
        SaveStats();
    }

    public int GetRewardedAchievementCount()
    {
        return rewardedAchievements.Count;
    }

    public int GetTotalAchievementCount()
    {
        return allAchievements.Count;
    }

    public int UnlockedAchievementCount
    {
        // Counts both unlocked and rewarded ids, i.e. every achievement earned so far; this is the
        // value the earnAchievement type checks.
        get { return UnlockedAchievements.Count + RewardedAchievements.Count; }
    }

    public int TotalClicks
    {
        get { return totalClicks; }
        set { totalClicks = value; }
    }

    public int MostClicksInASecond
    {
        get { return mostClicksInASecond; }
    }

    public int CollectedCases
    {
        get { return collectedCases; }
        set { collectedCases = value; }
    }

    public int TotalWatchedBonus 
    {
        get { return totalWatchedBonus; }
        set { totalWatchedBonus = value; }
    }

    public int TotalAim
    {
        get { return totalAim; }
        set { totalAim = value; }
    }

    public int TotalCompetitive
    {
        get { return totalCompetitive; }
        set { totalCompetitive = value; }
    }

    public int TotalStream
    {
        get { return totalStream; }
        set { totalStream = value; }
    }

    public int TotalTraining
    {
        // Sum of the three task counters filled by OnTaskCompleted.
        get { return TotalAim + totalCompetitive + TotalStream; }
    }

    public double TotalSpentCash
    {
        get { return ManagerHelper.UpgradeManager.SpentCashOnUpgrades; }
    }

    public double TotalEarnedCash
    {
        // Derived rather than tracked: cash spent on upgrades plus cash held, e.g. 300 spent and
        // 200 held gives 500.
        get { return TotalSpentCash + ManagerHelper.ScoreManager.GetTotalCash(); }
    }

    public List<int> AvailableAchievements
    {
        get { return availableAchievements; }
    }

    public List<int> UnlockedAchievements
    {
        get { return unlockedAchievements; }
    }

    public List<int> RewardedAchievements
    {
        get { return rewardedAchievements; }
    }

    public Dictionary<int, int> CollectedCaseCounts
    {
        get { return collectedCaseCounts; }
        set { collectedCaseCounts = value; }
    }

    public int TotalPractices
    {
        get { return totalPractices; }
    }

    public int TotalMissions
    {
        get { return totalMissions; }
    }
}
