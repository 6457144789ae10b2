using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using TMPro;

public class TapManager : MonoBehaviour
{


    // Gun Tier Containers
    public GameObject gunContainer;
    public GameObject pistolContainer;
    public GameObject smgContainer;
    public GameObject rifleContainer;
    public GameObject awpContainer;
    public GameObject knifeContainer;
    public Transform mainUI;
    public GameObject SPAnim;
    public GameObject decalPrefab;
    public Sprite[] decals;

    // gun unlock notification
    public GameObject notifObj;

    private ScoreManager scoreManager;
    private UIManager uiManager;

    
    // list of tap timer
    private float initTapTime = 10f; //durations of tap timers
    /// <summary>
    /// One entry per tap, each holding the seconds left before that tap stops counting toward the
    /// tap rate.
    /// </summary>
    private List<float> tapTimes = new List<float>();

    public List<Gun> guns;
    private Dictionary<string, List<Gun>> categorizedGuns = new Dictionary<string, List<Gun>>();
    private Dictionary<string, Gun> selectedGuns = new Dictionary<string, Gun>();

    private int unlockedGunCount;

    // value to indicate gun tiers. higher the number more powerful guns
    private int activeTier = -1;

    // the current active gun
    private Gun activeGun;

    private Dictionary<string, bool> hasNotification = new Dictionary<string, bool>();

    // tier change lock
    private float tierChangeTimer;


    // format event handler
    public delegate void TapEvent(bool isCrit);
    public static event TapEvent OnTapEvent;


    public Dictionary<string, Gun> SelectedGuns
    {
        get
        {
            return selectedGuns;
        }
    }

    void Awake()
    {
        scoreManager = ManagerHelper.ScoreManager;
        uiManager = ManagerHelper.UIManager;
    }

    // Use this for initialization
    void Start ()
    {
        // initialize gun lists
        categorizedGuns["Pistol"] = new List<Gun>();
        categorizedGuns["SMG"] = new List<Gun>();
        categorizedGuns["Rifle"] = new List<Gun>();
        categorizedGuns["AWP"] = new List<Gun>();
        categorizedGuns["Knife"] = new List<Gun>();

        // init notification states
        hasNotification["Pistol"] = false;
        hasNotification["SMG"] = false;
        hasNotification["Rifle"] = false;
        hasNotification["AWP"] = false;
        hasNotification["Knife"] = false;

        // sort guns by type and multiplier
        foreach (Gun gun in guns)
        {
            // A gun whose Type is not one of the five keys above throws here.
            categorizedGuns[gun.Type].Add(gun);
        }
        // Each category is kept sorted by ascending Multiplier, so GetGunCategory lists weakest
        // first.
        categorizedGuns["Pistol"].Sort((g1, g2) => { return g1.Multiplier.CompareTo(g2.Multiplier); });
        categorizedGuns["SMG"].Sort((g1, g2) => { return g1.Multiplier.CompareTo(g2.Multiplier); });
        categorizedGuns["Rifle"].Sort((g1, g2) => { return g1.Multiplier.CompareTo(g2.Multiplier); });
        categorizedGuns["AWP"].Sort((g1, g2) => { return g1.Multiplier.CompareTo(g2.Multiplier); });
        categorizedGuns["Knife"].Sort((g1, g2) => { return g1.Multiplier.CompareTo(g2.Multiplier); });

        StatsManager.OnCaseChanged += OnCaseCollected;
        CalculateUnlockedGunCount();

        // get selected guns
        ChangeSelectedGun("Pistol", GetGunById(PlayerPrefs.GetInt("Pistol", 1)), false);
        ChangeSelectedGun("SMG", GetGunById(PlayerPrefs.GetInt("SMG", 6)), false);
        ChangeSelectedGun("Rifle", GetGunById(PlayerPrefs.GetInt("Rifle", 11)), false);
        ChangeSelectedGun("AWP", GetGunById(PlayerPrefs.GetInt("AWP", 16)), false);
        ChangeSelectedGun("Knife", GetGunById(PlayerPrefs.GetInt("Knife", 21)), false);

        // check notification
        CheckGunUnlockNotification();
        // Re-checks the notification badge every 5 seconds, since unlocks and opened tabs change
        // the flags without updating the badge.
        ManagerHelper.TimerManager.CreateNewTimer(5f, CheckGunUnlockNotification, true);


        // check for gun change
        GunUnlockPopup.OnGunChangeEvent += OnGunChange;
    }

    // Update is called once per frame
    void Update ()
    {
        ProcessTapList();
        tierChangeTimer -= Time.deltaTime;
    }



    // on screen tap event
    public void OnScreenTap()
    {
        OnTap(true);
    }

    // on gun tap event
    public void OnGunTap()
    {
        OnTap(false);
    }


    // tap event implementation
    private void OnTap(bool addDecal)
    {
        // getting cursor position from any input device
        Vector2 cursorPosition;
        if(Input.touchCount > 0)
        {
            cursorPosition = Input.GetTouch(0).position;
        }
        else
        {
            cursorPosition = Input.mousePosition;
        }

        // add a tap event
        tapTimes.Add(initTapTime);

        gunContainer.transform.localScale = new Vector3(.9f, .9f, 1);
        // Resets the gun to 90% scale and tweens it back to full size over 0.02 s, so every tap
        // gives a small recoil.
        iTween.ScaleTo(gunContainer, iTween.Hash("x", 1, "y", 1, "time", 0.02f, "easetype", "easeOutCubic"));

        // add decal
        if(addDecal)
        {
            AddBulletDecal(cursorPosition);
        }

        SoundManager.instance.PlayTapSound();

        // queue skill point animation
        AddTapAnimation(cursorPosition, false);
        
        // add a tap event to listeners
        if (OnTapEvent != null)
        {
            OnTapEvent(false);
        }
    }

    /// <summary>
    /// Ages every tap timer by one frame and picks the gun tier from how many recent taps fall in
    /// each window.
    /// </summary>
    private void ProcessTapList()
    {
        // all timers that still have time left worth for the next iteration
        List<float> newTapTimes = new List<float>();

        // count of active timers
        int activeTime;
        // Counts of taps made within the last 4, 6, 8 and 10 seconds; activeTime holds only the
        // last second.
        int active4s;
        int active6s;
        int active8s;
        int active10s;

        // initialize the count amount
        activeTime = active4s = active6s = active8s = active10s = 0;

        // decrease all timers
        foreach(float time in tapTimes)
        {
            // decrease
            float remainingTime = time - Time.deltaTime;

            // increase the count of active timer base on threshold
            if (remainingTime > initTapTime - 1f)
                activeTime++;
            // Each window counts taps no older than its age, because a timer starts at initTapTime
            // and only counts down; a tap 3 s old (7 s left) counts toward the 4, 6, 8 and 10 s
            // windows.
            if (remainingTime > initTapTime - 4f)
                active4s++;
            if (remainingTime > initTapTime - 6f)
                active6s++;
            if (remainingTime > initTapTime - 8f)
                active8s++;
            // With a 10 s window this is remainingTime > 0, so it counts the same taps that stay
            // in the list.
            if (remainingTime > initTapTime - 10f)
                active10s++;

            // if timer is still higher than 0 then add to the list
            if (remainingTime > 0)
            {
                // Expired timers are dropped here, so the list never holds more than the taps of
                // the last initTapTime seconds.
                newTapTimes.Add(remainingTime);
            }
        }

        // change the active gun by checking the tap threshold
        if(active10s/10f > 6)
        {
            // Six taps per second averaged over the full ten-second window: more than 60 taps
            // still counting down.
            SetActiveGun(5);
        }
        else if (active8s / 8f > 6)
        {
            // More than 48 taps landed within the last eight seconds, six per second on average;
            // checked after the knife tier so the highest tier met wins.
            SetActiveGun(4);
        }
        else if (active6s / 6f > 4)
        {
            // More than 24 taps within the last six seconds, four per second on average.
            SetActiveGun(3);
        }
        else if (active4s / 4f > 4)
        {
            // More than 16 taps within the last four seconds, four per second on average; anything
            // slower falls back to the pistol tier.
            SetActiveGun(2);
        }
        else
        {
            SetActiveGun(1);
        }

        // set new tap timer list
        tapTimes = newTapTimes;

        // report the taps of the last second
        ManagerHelper.StatsManager.SetCurrentTPS(activeTime);
    }


    // generate animation above the cursor
    private void AddTapAnimation(Vector2 cursorPosition, bool isCritical)
    {
        // jitter sp position a little
        cursorPosition += new Vector2(Random.value * 100f - 50f, Random.value * 40f);

        // generate a copy of the sp animation
        GameObject aObj = Instantiate(SPAnim, cursorPosition, transform.rotation);

        // expand the copy to the UI canvas area
        aObj.transform.SetParent(mainUI, false);
        aObj.transform.position = cursorPosition;

        // get the score text
        double score = scoreManager.GetSkillPerTap();

        // if a critical event has happen we set a new size and multiply the score
        if (isCritical)
        {
            aObj.transform.localScale = new Vector3(2f, 2f, 2f);
            score *= 2;
        }

        // show the score cost
        aObj.GetComponentInChildren<TextMeshProUGUI>().text = Utility.ShortenNumber(score);
    }

    // generate a bullet decal
    private void AddBulletDecal(Vector2 cursorPosition)
    {
        // generate a copy of the decal
        GameObject aObj = Instantiate(decalPrefab);

        // randomly get one of the decals
        Random.InitState(System.DateTime.Now.Millisecond);
        aObj.GetComponent<Image>().sprite = decals[Random.Range(0, decals.Length)];

        // expand the copy to the UI canvas area
        aObj.transform.SetParent(mainUI, false);
        aObj.transform.position = new Vector3(cursorPosition.x, cursorPosition.y);
    }

    // change the active gun sprite container
    private void SetActiveGun(int tier)
    {
        // skip if same tier has chosen
        if (activeTier == tier)
            return;

        // if tap threshold has hit but with timer lock active dont update the tier
        if (activeTier > tier && tierChangeTimer > 0)
            return;

        // lock tier change for 1 second
        if (tier > 1)
            tierChangeTimer = 1f;

        // assign current tier
        activeTier = tier;

        // hide all the gun container's sprites
        pistolContainer.SetActive(false);
        smgContainer.SetActive(false);
        rifleContainer.SetActive(false);
        awpContainer.SetActive(false);
        knifeContainer.SetActive(false);

        // expand the gun container that is related to the tier type
        if (tier == 1)
        {
            // selectedGuns must hold an entry for every type before the first tier change, which
            // Start makes sure of before Update runs.
            activeGun = selectedGuns["Pistol"];
            pistolContainer.GetComponent<Image>().sprite = activeGun.GunImage;
            pistolContainer.SetActive(true);
        }
        else if (tier == 2)
        {
            activeGun = selectedGuns["SMG"];
            smgContainer.GetComponent<Image>().sprite = activeGun.GunImage;
            smgContainer.SetActive(true);
        }
        else if(tier == 3)
        {
            activeGun = selectedGuns["Rifle"];
            rifleContainer.GetComponent<Image>().sprite = activeGun.GunImage;
            rifleContainer.SetActive(true);
        }
        else if (tier == 4)
        {
            activeGun = selectedGuns["AWP"];
            awpContainer.GetComponent<Image>().sprite = activeGun.GunImage;
            awpContainer.SetActive(true);
        }
        else if(tier == 5)
        {
            activeGun = selectedGuns["Knife"];
            knifeContainer.GetComponent<Image>().sprite = activeGun.GunImage;
            knifeContainer.SetActive(true);
        }
    }

    // check and update the notifications
    private void CheckGunUnlockNotification()
    {
        // add all notification states
        var notificationCount = 0;
        notificationCount += hasNotification["Pistol"] ? 1 : 0;
        notificationCount += hasNotification["SMG"] ? 1 : 0;
        notificationCount += hasNotification["Rifle"] ? 1 : 0;
        notificationCount += hasNotification["AWP"] ? 1 : 0;
        notificationCount += hasNotification["Knife"] ? 1 : 0;

        // if states is not 0 then show the notification
        if (notificationCount > 0)
        {
            notifObj.SetActive(true);
            notifObj.transform.Find("GunNotifText").GetComponent<TextMeshProUGUI>().text = notificationCount.ToString();
        }
        else
            notifObj.SetActive(false);
    } 


    // callback to check for gun changes
    void OnGunChange(Gun gun)
    {
        // Only the pistol tier's sprite is refreshed straight away; other tiers pick up a new
        // selection the next time SetActiveGun switches to them.
        if(gun.Type == "Pistol" && activeTier == 1)
        {
            activeGun = selectedGuns["Pistol"];
            pistolContainer.GetComponent<Image>().sprite = activeGun.GunImage;
        }
    }


    // check if had notification for new guns
    public bool HasGunTypeNotification(string type)
    {
        return hasNotification[type];
    }

    // get the gun categories
    public List<Gun> GetGunCategory(string type)
    {
        return categorizedGuns[type];
    }

    // get the current gun multiplier
    public double GetActiveMultiplier()
    {
        // Null until the first Update picks a tier, which makes calls made before that throw.
        return activeGun.Multiplier;
    }

    // callback to monitor when enough case has been case and a new gun is unlocked
    private void OnCaseCollected(int caseId, int totalCase)
    {
        foreach(Gun gun in guns)
        {
            GunLockInfo lockinfo = gun.LockInfo;

            // check if case hits the limit
            if (lockinfo != null && lockinfo.CaseId == caseId && totalCase == lockinfo.Limit)
            {
                // show unlocked notification
                Sprite sprite = gun.PreviewImage;
                uiManager.ShowNotification(sprite, "NEW GUN UNLOCKED!", "Unlocked " + gun.Title);
                hasNotification[gun.Type] = true;

                // increase the unlocked gun count and send to server
                unlockedGunCount++;
                // The count starts from the guns already unlocked (CalculateUnlockedGunCount in Start).
                PlayServicesManager.instance.PostUnlockedGunsScore(unlockedGunCount);

                // send analytics event
                Analytics.CustomEvent("gunUnlocked", new Dictionary<string, object>
                {
                    { "id", gun.Id }
                });
            }
        }
    }

    // calculate the total unlocked gun count based on existing case stats
    private void CalculateUnlockedGunCount()
    {
        unlockedGunCount = 0;

        foreach (Gun gun in guns)
        {
            GunLockInfo lockinfo = gun.LockInfo;

            if (lockinfo != null)
            {
                // get case progress and lock limit
                int caseId = lockinfo.CaseId;
                int progress = ManagerHelper.StatsManager.GetCaseProgress(caseId);
                int limit = lockinfo.Limit;

                // check for unlocked case
                if (progress >= limit)
                {
                    unlockedGunCount++;
                }
            }
            else
            {
                // automatically unlock default guns
                unlockedGunCount++;
            }
        }

        // send new count to server
        PlayServicesManager.instance.PostUnlockedGunsScore(unlockedGunCount);
    }




    // can the user get a skill point bonus when tapping
    public bool IsTapBonusActive()
    {
        // Every tier above the pistol counts as a tap bonus.
        return activeGun.Type != "Pistol";
    }

    // change the gun selection
    public void ChangeSelectedGun(string type, Gun gun, bool save = true)
    {
        selectedGuns[type] = gun;
        // The prefs key is the type name itself, the same key Start reads back.
        PlayerPrefs.SetInt(type, gun.Id);
        if(save)
            PlayerPrefs.Save();
    }

    // remove notifications that are related to a gun category
    public void OpenedGunTypeTab(string type)
    {
        hasNotification[type] = false;
    }

    // get a gun that has an id
    public Gun GetGunById(int id)
    {
        foreach(Gun gun in guns)
        {
            if (gun.Id == id)
                return gun;

        }

        // Returns null when no gun has the id.
        return null;
    }

    void OnDestroy()
    {
        // remove all the observers
        GunUnlockPopup.OnGunChangeEvent -= OnGunChange;
        StatsManager.OnCaseChanged -= OnCaseCollected;
    }
}
