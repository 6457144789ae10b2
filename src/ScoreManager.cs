/*
 * Tracks two currencies, skill points and cash, each with a total, a per-second rate and
 * multipliers, and refreshes their text labels every 0.1 seconds. Awake loads saved totals. Start
 * then credits earnings for the time since the last save, hooks taps and starts a repeating
 * 10-second save. Per-tap and per-second gains flow through IncreaseSkillPoint and
 * IncreaseCashPoint, while other managers raise rates and multipliers through the public Increase
 * and Add methods. Returning from pause reloads the save and credits offline earnings again, with
 * a higher threshold for showing the earnings popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ScoreManager : MonoBehaviour
{
    public GameObject offlineNotifier;
    public GameObject offlineNotifierQuestion;
    public Transform mainUI;

    double skillTotal;
    double skillPerSecond;
    double cashTotal;
    double cashPerSecond;

    public TextMeshProUGUI skillTotalText;
    public TextMeshProUGUI skillSecondText;
    public TextMeshProUGUI cashTotalText;
    public TextMeshProUGUI cashSecondText;

    private float tempBonusLeftTime;

    double skillPerTap = 1f;
    double skillSecondMultiplier = 1f;
    double skillTapMultiplier = 1f;
    double cashMultiplier = 1f;

    /// <summary>
    /// -1 marks that no save was loaded; offline earnings are credited only once a saved timestamp
    /// has replaced it.
    /// </summary>
    double lastSaveTime = -1f;
    float textUpdateTimer = 0.1f;
    /// <summary>
    /// Set in Start so that AddOfflineEarnings ignores any call made before Start has run.
    /// </summary>
    bool appStarted = false;

    private void Awake()
    {
        SerializableScoreData data = CounterSerializer.LoadScoreData();
        if (data != null)
        {
            skillTotal = data.totalSP;
            cashTotal = data.totalCash;
            lastSaveTime = data.lastSaveTime;
            tempBonusLeftTime = data.bonusLeftTime;
        }
    }

    private void Start()
    {
        appStarted = true;
        ManagerHelper.RankManager.InitRank(skillTotal);

        TapManager.OnTapEvent += OnTap;
        if(lastSaveTime != -1f)
        {
            // A saved timestamp exists, so the absence is credited; a popup appears only if more
            // than 1800 seconds passed.
            AddOfflineEarnings(1800f);
        }
        
        PlayServicesManager.instance.PostSkillScore(Utility.ShortenScore(skillTotal));
        // Repeating timer that writes scores every 10 seconds, besides the saves on pause, on
        // spending and after offline rewards.
        ManagerHelper.TimerManager.CreateNewTimer(10f, SaveScores, true);
    }

    private void Update()
    {
        textUpdateTimer -= Time.deltaTime;
        if(textUpdateTimer < 0f)
        {
            skillTotalText.text = Utility.ShortenNumber(skillTotal);
            skillSecondText.text = "+" + Utility.ShortenNumber(GetSkillPerSecond()) + " per second";
            cashTotalText.text = Utility.ShortenNumber(cashTotal);
            cashSecondText.text = "+" + Utility.ShortenNumber(GetCashPerSecond()) + " per second";
            textUpdateTimer = 0.1f;
        }
    }

    void OnTap(bool isCrit)
    {
        // A crit doubles the full per-tap value, e.g. base 3 with a tap multiplier of 2 gives 6,
        // or 12 on a crit.
        double tapInc = GetSkillPerTap();
        if (isCrit)
        {
            tapInc *= 2;
        }

        IncreaseSkillPoint(tapInc);

    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveScores();
        }
        else
        {

            // Reloads on resume so that lastSaveTime and the bonus time match what SaveScores
            // wrote on pause.
            SerializableScoreData data = CounterSerializer.LoadScoreData();
            if (data != null)
            {
                skillTotal = data.totalSP;
                cashTotal = data.totalCash;
                lastSaveTime = data.lastSaveTime;
                tempBonusLeftTime = data.bonusLeftTime;
            }

            if (lastSaveTime != -1f)
            {
                // On resume the popup threshold is 14400 seconds, higher than the 1800 used at
                // launch.
                AddOfflineEarnings(14400f);
            }
        }
    }


    public void OnSecond()
    {
        // Scales the per-second rates by the update interval, e.g. 10 per second with an interval
        // of 0.5 adds 5.
        IncreaseSkillPoint(GetSkillPerSecond() * GameSettings.pointUpdateInterval);
        cashTotal += GetCashPerSecond() * GameSettings.pointUpdateInterval;

    }

    public void SaveScores()
    {
        double currentTime = Utility.GetCurrentTimestamp();
        // Stores the current timestamp, which becomes lastSaveTime on the next load, together with
        // the bonus seconds still remaining.
        CounterSerializer.SaveScoreData(skillTotal, cashTotal, currentTime, AppodealManager.instance.GetRemainingSeconds());
        PlayServicesManager.instance.PostSkillScore(Utility.ShortenScore(skillTotal));
    }

    void AddOfflineEarnings(float notifyLimit)
    {
        if (!appStarted)
        {
            return;
        }


        double currentTime = Utility.GetCurrentTimestamp();
        // Time elapsed since the save, capped at 86400 seconds so that a longer absence earns no
        // more than that.
        float diff = (float)(currentTime - lastSaveTime);
        diff = Mathf.Min(diff, 86400f);

        // Only the part of the absence covered by remaining bonus time gets the bonus multipliers.
        float skilledTime = Mathf.Min(diff, tempBonusLeftTime);

        // Offline gains use the stored base rate and multiplier times the bonus multiplier, not
        // the active multiplier that the live getters apply.
        double gainedSkill = skilledTime * skillPerSecond * skillSecondMultiplier * AppodealManager.instance.GetSkillBonusMultiplier();
        double gainedCash = skilledTime * cashPerSecond * cashMultiplier * AppodealManager.instance.GetCashBonusMultiplier();


        // Bonus time outlasting the absence is reduced by the elapsed time; a shorter bonus is
        // used up.
        if (diff <= tempBonusLeftTime)
        {
            AppodealManager.instance.SetRemainingSeconds(tempBonusLeftTime - diff);
        }
        else
        {
            AppodealManager.instance.SetRemainingSeconds(0);
            // Worked example: away 3600 s with 600 s of bonus gives 600 s at the bonus rate plus
            // 3000 s at the base rate, and the bonus is cleared.
            gainedSkill += (diff - skilledTime) * skillPerSecond * skillSecondMultiplier;
            gainedCash += (diff - skilledTime) * cashPerSecond * cashMultiplier;
        }

        bool notifyUser = diff > notifyLimit;

        // Rewards are granted whenever something was earned, even when no popup is shown.
        if (gainedSkill > 0f || gainedCash > 0f)
        {
            if (notifyUser)
            {
                GameObject notifier = Instantiate(offlineNotifier, mainUI);
                string offlineMessage = "You have earned " + Utility.ShortenNumber(gainedSkill) + " Skill Points";
                if (gainedCash > 0f)
                {
                    offlineMessage += " and " + Utility.ShortenNumber(gainedCash) + " Cash";
                }

                offlineMessage += " while you were gone!";
                notifier.transform.Find("Message").GetComponent<TextMeshProUGUI>().text = offlineMessage;
            }


            // Adds the gains and saves at once, so the next resume reloads a fresh timestamp
            // instead of counting this absence again.
            GiveOfflineRewards(gainedSkill, gainedCash, 1f);
        }
    }

    public void GiveOfflineRewards(double skill, double cash, float multiplier = 1f)
    {
        IncreaseSkillPoint(skill * multiplier);
        IncreaseCashPoint(cash * multiplier);
        SaveScores();
    }

    public double GetCashPerSecond()
    {
        return cashPerSecond * cashMultiplier * AppodealManager.instance.GetActiveCashMultiplier();
    }

    public void AddCash(double value)
    {
        cashTotal += value;
    }

    /// <summary>
    /// Deducts and saves only when the balance covers the amount; e.g. 50 cash against a cost of 80
    /// returns false and changes nothing.
    /// </summary>
    public bool SpendCash(double amount)
    {
        if (cashTotal >= amount)
        {
            cashTotal -= amount;
            SaveScores();
            return true;
        }

        return false;
    }

    public void AddTaskRewards(Task task, double skillMultiplier, double cashMultiplier)
    {
        IncreaseSkillPoint(task.Reward.sp * skillMultiplier);
        IncreaseCashPoint(task.Reward.cash * cashMultiplier);
    }



    public double GetSkillPerTap()
    {
        // Product of the base value, the tap multiplier, the ad manager's active skill multiplier
        // and the tap manager's multiplier.
        return skillPerTap * skillTapMultiplier * AppodealManager.instance.GetActiveSkillMultiplier() * ManagerHelper.TapManager.GetActiveMultiplier();
    }

    public double GetSkillPerSecond()
    {
        return skillPerSecond * skillSecondMultiplier * AppodealManager.instance.GetActiveSkillMultiplier();
    }

    public double GetTotalSkillPoint()
    {
        return skillTotal;
    }

    public double GetTotalCash()
    {
        return cashTotal;
    }

    void SetSkillPoint(double sp)
    {
        this.skillTotal = sp;
    }

    public void IncreaseSkillPoint(double inc)
    {
        skillTotal += inc;
    }

    void SetCashPoint(double cp)
    {
        this.cashTotal = cp;
    }

    public void IncreaseCashPoint(double inc)
    {
        cashTotal += inc;
    }

    public void IncreaseSkillPerSecond(double value)
    {
        skillPerSecond += value;
    }

    public void IncreaseCashPerSecond(double value)
    {
        cashPerSecond += value;
    }

    public void IncreaseSkillPerTap(double value)
    {
        skillPerTap += value;
    }

    /// <summary>
    /// Multipliers compound: two calls with 2 give 4, unlike the Increase methods, which add to the
    /// base.
    /// </summary>
    public void AddSkillPerSecondMultiplier(double multiplier)
    {
        skillSecondMultiplier *= multiplier;

    }

    public void AddSkillPerTapMultiplier(double multiplier)
    {
        skillTapMultiplier *= multiplier;

    }

    public void AddCashPerSecondMultiplier(double multiplier)
    {
        cashMultiplier *= multiplier;
    }


    private void OnDestroy()
    {
        // Unsubscribes from the static event so that it no longer calls into a destroyed instance.
        TapManager.OnTapEvent -= OnTap;
    }
}
