/*
 * Tracks three daily missions, one each for taps, collected cases and completed practice games,
 * and pays skill points for finished ones. Awake restores the saved missions or draws a new random
 * set from a pool of three per type. Update replaces the set when the UTC date moves on, saves
 * every 30 seconds and refreshes a badge. Static events from TapManager, CaseManager and
 * PracticeManager raise progress on the mission stored under the matching type key. RewardMission
 * grants points, plays a flying-number tween, marks the mission rewarded and saves;
 * CounterSerializer keeps the date, missions and seen flag between runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class DailyMissionManager : MonoBehaviour
{
    /// <summary>
    /// Type keys: every active mission is stored under its Type, so at most one mission per type is
    /// active at a time.
    /// </summary>
    public const string TYPE_CLICK = "typeClick";
    public const string TYPE_PRACTICE = "typePractice";
    public const string TYPE_CASE = "typeCase";

    public delegate void MissionEvent();
    public static event MissionEvent OnMissionRewarded;

    /// <summary>
    /// UTC date the current set was generated for; Update compares it with today's date to decide
    /// on regeneration. It stays at its default DateTime.MinValue when nothing was loaded.
    /// </summary>
    DateTime saveTime;

    Dictionary<string, UserMission> activeMissions = new Dictionary<string, UserMission>();
    /// <summary>
    /// Filled only by InitializeMissionPool, which rebuilds it before each draw.
    /// </summary>
    Dictionary<string, List<UserMission>> missionPool = new Dictionary<string, List<UserMission>>();

    /// <summary>
    /// False until SetMissionsSeen is called; while false the badge shows "!" instead of a count.
    /// The flag is saved with the missions.
    /// </summary>
    bool missionsSeen;

    /// <summary>
    /// Countdowns in seconds, reduced by Time.deltaTime each frame.
    /// </summary>
    float saveTimerSeconds = 30;
    float dayCheckSeconds = 1;

    public GameObject notifObj;
    TMPro.TextMeshProUGUI notifObjText;

    private bool notificationsEnabled;

    public GameObject skillAnim;
    public GameObject skillTarget;

    float missionCheckTimer = 1f;

    /// <summary>
    /// Runs before Start, so the missions exist before the event hooks are attached. Missing data,
    /// a save more than a day old, or an empty mission list each lead to a fresh draw; otherwise
    /// the saved missions are re-keyed by their Type.
    /// </summary>
    void Awake()
    {
        SerializableMissionData data = CounterSerializer.LoadMissionData();
        List<UserMission> missionSave = null;

        if (data != null)
        {
            saveTime = data.saveTime;
            missionSave = data.missionData;
            missionsSeen = data.missionsSeen;
        }

        // If mission data is more than a day or mission data is null, generate mission
        if ((DateTime.UtcNow - saveTime).TotalDays > 1 || data == null)
        {
            GenerateMissions();
        }
        else
        {
            if (missionSave != null && missionSave.Count > 0)
            {
                foreach (UserMission m in missionSave)
                {
                    // If two saved missions share a type, the later one overwrites the earlier.
                    activeMissions[m.Type] = m;
                }
            }
            else
            {
                GenerateMissions();
            }
        }
    }

    private void Start()
    {
        notifObjText = notifObj.GetComponentInChildren<TMPro.TextMeshProUGUI>();
        // These handlers sit on static events, so OnDestroy must remove them or the events would
        // keep calling into this destroyed component.
        CaseManager.OnCollect += CaseManager_OnCollect;
        TapManager.OnTapEvent += TapManager_OnTapEvent;
        PracticeManager.OnPracticeComplete += PracticeManager_OnPracticeComplete;
    }

    // Update is called once per frame
    void Update()
    {
        saveTimerSeconds -= Time.deltaTime;

        // Check time 
        dayCheckSeconds -= Time.deltaTime;
        if (dayCheckSeconds < 0)
        {
            // If date is different, generate new missions
            if (saveTime != DateTime.UtcNow.Date)
            {
                // GenerateMissions sets saveTime to today's date, so after one regeneration the
                // comparison matches again until the next UTC midnight.
                GenerateMissions();
            }
            dayCheckSeconds = 0;
        }

        // Save data
        if (saveTimerSeconds < 0)
        {
            SaveData();
            saveTimerSeconds = 30;
        }

        // Off until EnableNotificationObj is called; after that the badge is refreshed about once
        // a second.
        if (notificationsEnabled)
        {
            missionCheckTimer -= Time.deltaTime;
            if (missionCheckTimer < 0)
            {
                // If user not seen the mission pop-up and not seen notification, show notification
                if (!missionsSeen)
                {
                    if (!notifObj.activeSelf)
                    {
                        notifObj.SetActive(true);
                    }
                    notifObjText.text = "!";
                }
                // If user seen the mission pop-up and mission has completed show number of completed & not received reward missions
                else
                {
                    int missionCount = 0;
                    List<UserMission> missions = GetActiveMissions();

                    // Count completed and not received reward missions
                    foreach (UserMission mission in missions)
                    {
                        // Progress is never capped at the limit by the hooks, hence >=. Example:
                        // Limit 500 with Progress 523 and not yet rewarded counts toward the
                        // badge.
                        if (mission.Progress >= mission.Limit && !mission.IsRewarded)
                        {
                            missionCount++;
                        }
                    }
                    if (missionCount > 0)
                    {
                        if (!notifObj.activeSelf)
                        {
                            notifObj.SetActive(true);
                        }
                        notifObjText.text = "" + missionCount;
                    }
                    else {
                        if (notifObj.activeSelf)
                        {
                            notifObj.SetActive(false);
                        }
                    }
                }
                missionCheckTimer = 1;
            }
        }
    }

    // Mission pool for random missions
    void InitializeMissionPool()
    {
        List<UserMission> clickMissions = new List<UserMission>
        {
            new UserMission(TYPE_CLICK, "Light Tapper", "tap", 500, 10 * 60),
            new UserMission(TYPE_CLICK, "Experienced Tapper", "tap", 2000, 30 * 60),
            new UserMission(TYPE_CLICK, "Tap Master", "tap", 5000, 60 * 60)
        };

        List<UserMission> caseMissions = new List<UserMission>
        {
            new UserMission(TYPE_CASE, "Case Enthusiast", "case", 5, 10 * 60),
            new UserMission(TYPE_CASE, "Case Collector", "case", 20, 30 * 60),
            new UserMission(TYPE_CASE, "Case Addict", "case", 50, 60 * 60)
        };

        List<UserMission> practiceMissions = new List<UserMission>
        {
            new UserMission(TYPE_PRACTICE, "Newbie Trainer", "gamepad", 5, 10 * 60),
            new UserMission(TYPE_PRACTICE, "Regular Trainer", "gamepad", 20, 30 * 60),
            new UserMission(TYPE_PRACTICE, "Hardcore Trainer", "gamepad", 50, 60 * 60)
        };

        missionPool[TYPE_CLICK] = clickMissions;
        missionPool[TYPE_CASE] = caseMissions;
        missionPool[TYPE_PRACTICE] = practiceMissions;
    }

    // Give skill point rewards
    public void RewardMission(UserMission mission)
    {
        // Skill point reward is depending on user's skill per second
        // The amount of reward also depending on mission's reward value
        double reward = 2 + mission.Reward * (ManagerHelper.ScoreManager.GetSkillPerSecond());
        // Example: with Reward 600 and 5 skill per second the grant is 2 + 600 * 5 = 3002; with
        // zero skill per second it is still 2.
        ManagerHelper.ScoreManager.IncreaseSkillPoint(reward);

        AddRewardTween(reward);

        // Mission is completed
        activeMissions[mission.Type].IsRewarded = true;

        // Event
        if (OnMissionRewarded != null)
        {
            OnMissionRewarded();
        }
        // Log the event for analytics
        Analytics.CustomEvent("missionCompleted");

        // Saved at once so the rewarded flag survives a restart and the mission does not show as
        // claimable again after reload.
        SaveData();
    }

    // Generate daily missions
    void GenerateMissions()
    {
        // A fresh pool each time, so a mission picked again starts with no progress and no reward.
        InitializeMissionPool();
        List<UserMission> clickMissions = missionPool[TYPE_CLICK];
        // Random.Range with int bounds excludes the upper bound, so each of the three entries is
        // equally likely.
        UserMission clickMission = clickMissions[UnityEngine.Random.Range(0, clickMissions.Count)];

        List<UserMission> caseMissions = missionPool[TYPE_CASE];
        UserMission caseMission = caseMissions[UnityEngine.Random.Range(0, caseMissions.Count)];

        List<UserMission> practiceMissions = missionPool[TYPE_PRACTICE];
        UserMission practiceMission = practiceMissions[UnityEngine.Random.Range(0, practiceMissions.Count)];

        // A new dictionary drops the previous day's missions. Add would throw on a repeated key,
        // but each pick comes from a different type list.
        activeMissions = new Dictionary<string, UserMission>();

        activeMissions.Add(clickMission.Type, clickMission);
        activeMissions.Add(caseMission.Type, caseMission);
        activeMissions.Add(practiceMission.Type, practiceMission);

        saveTime = DateTime.UtcNow.Date;

        SaveData();
    }

    void SaveData()
    {
        // The date written is today's UTC date rather than saveTime.
        CounterSerializer.SaveMissionData(DateTime.UtcNow.Date, GetActiveMissions(), missionsSeen);
    }

    // ------------------------ Reward animation ------------------------

    // show sp reward prize (tween)
    void AddRewardTween(double reward)
    {
        // Get mouse position to play animation there
        Vector2 mousepos;
        // A touch takes priority over the mouse, so on a device the number appears at the first
        // finger.
        if (Input.touches.Length > 0)
        {
            mousepos = Input.GetTouch(0).position;
        }
        else
        {
            mousepos = Input.mousePosition;
        }

        Vector3 pos = new Vector3(mousepos.x, mousepos.y);
        GameObject anim = Instantiate(skillAnim, transform.position, transform.rotation);
        anim.transform.Find("SPTText").GetComponent<Text>().text = Utility.ShortenNumber(reward);
        // Parented without keeping world position, then moved to the screen point of the tap.
        anim.transform.SetParent(GameObject.Find("MainUI").transform, false);
        anim.transform.position = new Vector3(pos.x, pos.y);
        // After 0.8 seconds of easeInSine movement toward skillTarget, iTween calls a method named
        // destroyObject on this GameObject, passing the spawned instance.
        iTween.MoveTo(anim, iTween.Hash("position", skillTarget.transform.position, "time", .8f, "oncompleteparams", anim, "oncomplete", "destroyObject", "oncompletetarget", gameObject, "easetype", "easeInSine"));
    }

    /// <summary>
    /// Types other than the three constants fall through to a fallback string.
    /// </summary>
    public string GetMissionDescription(UserMission mission)
    {
        if (mission.Type == TYPE_CLICK)
        {
            return "Tap the screen " + mission.Limit + " times";
        }
        else if (mission.Type == TYPE_CASE)
        {
            return "Collect " + mission.Limit + " cases";
        }
        else if (mission.Type == TYPE_PRACTICE)
        {
            return "Complete " + mission.Limit + " practice mini games";
        }
        return "Description not available";
    }

    public List<UserMission> GetActiveMissions()
    {
        // Returns a new list, so callers cannot add or remove active missions, but the UserMission
        // objects are shared and changes to them affect the stored missions.
        return new List<UserMission>(activeMissions.Values);
    }

    /// <summary>
    /// MANAGER HOOKS
    /// </summary>
    // Hooking click event
    void TapManager_OnTapEvent(bool isCrit)
    {
        // Unlike the case and practice hooks, taps are not saved here; they are written by the
        // 30-second timer or OnDestroy.
        activeMissions[TYPE_CLICK].Progress++;
    }

    // Hooking case event
    void CaseManager_OnCollect(int id, int count)
    {
        activeMissions[TYPE_CASE].Progress += count;
        SaveData();
    }

    // Hooking practice event
    void PracticeManager_OnPracticeComplete(int count)
    {
        activeMissions[TYPE_PRACTICE].Progress += count;
        SaveData();
    }

    public TimeSpan GetRemainingTime()
    {
        DateTime time = DateTime.UtcNow;
        // Time left until the next UTC midnight. Example: at 18:30 UTC the result is 5 hours 30
        // minutes.
        DateTime tomorrow = time.Date.AddDays(1);

        return tomorrow - time;
    }

    // Remove listeners
    void OnDestroy()
    {
        CaseManager.OnCollect -= CaseManager_OnCollect;
        TapManager.OnTapEvent -= TapManager_OnTapEvent;
        PracticeManager.OnPracticeComplete -= PracticeManager_OnPracticeComplete;
        SaveData();
    }

    /// <summary>
    /// Only switches the badge logic in Update on; no member here switches it off.
    /// </summary>
    public void EnableNotificationObj()
    {
        notificationsEnabled = true;
    }

    public void SetMissionsSeen()
    {
        missionsSeen = true;
    }
}
