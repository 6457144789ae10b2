/*
 * Gives static access to the game's manager components, which all sit on one scene object named
 * ManagerParent except IAPManager, which has its own object. Nothing is cached: every property
 * read runs GameObject.Find, a search of the scene, and then GetComponent. ShopPopup and
 * UpgradePopup keep the result in a field from Start, while Bot reads these properties several
 * times per check.
 */
using UnityEngine;

/// <summary>
/// This class provides easy access to the game's manager components.
/// </summary>
public static class ManagerHelper {

    /// <summary>
    /// If no active object is named ManagerParent, Find returns null and GetComponent throws; if
    /// the object lacks the component, the property returns null.
    /// </summary>
    public static ScoreManager ScoreManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<ScoreManager>();
        }
    }

    public static UpgradeManager UpgradeManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<UpgradeManager>();
        }
    }

    public static TaskManager TaskManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<TaskManager>();
        }
    }

    public static TimerManager TimerManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<TimerManager>();
        }
    }

    public static RankManager RankManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<RankManager>();
        }
    }

    public static UIManager UIManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<UIManager>();
        }
    }

    public static CaseManager CaseManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<CaseManager>();
        }
    }

    public static PracticeManager PracticeManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<PracticeManager>();
        }
    }

    public static StatsManager StatsManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<StatsManager>();
        }
    }

    public static FeatureUnlockManager FeatureUnlockManager {
        get {
            return GameObject.Find("ManagerParent").GetComponent<FeatureUnlockManager>();
        }
    }

    public static TapManager TapManager {
        get
        {
            return GameObject.Find("ManagerParent").GetComponent<TapManager>();
        }
    }

    public static DailyMissionManager DailyMissionManager
    {
        get
        {
            return GameObject.Find("ManagerParent").GetComponent<DailyMissionManager>();
        }
    }

    public static DeviceNotificationManager DeviceNotificationManager
    {
        get
        {
            return GameObject.Find("ManagerParent").GetComponent<DeviceNotificationManager>();
        }
    }

    public static IAPManager IAPManager {
        get
        {
            // Found under its own object name, IAPManager, so this works only while that object is
            // active in the scene.
            return GameObject.Find("IAPManager").GetComponent<IAPManager>();
        }
    }
}
