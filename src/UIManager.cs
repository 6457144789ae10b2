/*
 * Opens game popups one at a time under mainUI. Any popup requested while another is open or the
 * rank-up animation is playing is queued, and the side and task menus slide out while a popup is
 * shown. OnPopupShow is the single entry point: it either instantiates the prefab and hides the
 * menus, or enqueues it. CheckQueue opens one queued entry per call and runs when a popup is
 * destroyed, when the rank-up animation ends, and on a five-second timer while the player has not
 * voted. The class also shows the rate prompt at set ranks, the consent popup before the first
 * bonus popup, and feature-unlock hints at ranks 2 to 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class UIManager : MonoBehaviour {

    public GameObject upgradePopup;
    public GameObject bonusPopup;
    public GameObject shopPopup;
    public GameObject settingsPopup;
    public GameObject achievementPopup;
    public GameObject ratePopup;
    public GameObject gunUnlockPopup;
    public GameObject quitPopup;
    public GameObject missionPopup;
    public GameObject practicePopup;
    public GameObject gdprPopup;

    public GameObject notificationPrefab;
    public GameObject featureUnlockPrefab;

    public GameObject leftMenu;
    public GameObject rightMenu;
    public GameObject taskMenu;

    public Transform mainUI;

    /// <summary>
    /// A non-null value sends new requests to the queue; Unity's null comparison turns true again
    /// once the instance is destroyed.
    /// </summary>
    private GameObject activePopup;
    private GameObject activeNotif;

    /// <summary>
    /// Set and cleared by RankUpPanel events; while true, every popup request is queued.
    /// </summary>
    private bool rankUpAnimActive = false;

    /// <summary>
    /// The same prefab can be queued more than once, and entries open in request order.
    /// </summary>
    private Queue<GameObject> popupQueue = new Queue<GameObject>();

    public SpriteAtlas uiAtlas;

    private SoundManager soundManager;

    private bool menuHidden = false;

    private bool consentAsked = false;

    private void Start() {
        soundManager = SoundManager.instance;
        BasePopup.OnPopupDestroy += OnPopupClose;

        // The vote flag is read only at start to decide on the subscription and the timer; if the
        // player votes later both stay active, while OnRankUp rechecks the flag itself.
        bool voted = PlayerPrefs.GetInt("voted", 0) == 1 ? true : false;

        if (!voted) {
            RankManager.OnRankUp += OnRankUp;
            // Polls the queue every 5 seconds as well; a closing popup and the end of the rank-up
            // animation drain it too.
            ManagerHelper.TimerManager.CreateNewTimer(5, CheckQueue, true);
        }

        consentAsked = PlayerPrefs.GetInt("consentAsked", 0) == 1 ? true : false;

        RankUpPanel.OnOpen += OnRankAnimOpen;
        RankUpPanel.OnClose += OnRankAnimClose;
    }

    /// <summary>
    /// Order matters: activePopup must be null before CheckQueue, otherwise the queued popup
    /// would not open.
    /// </summary>
    private void OnPopupClose() {
        activePopup = null;
        ShowUI();
        CheckQueue();
    }

    public void openUpgradesPopup() {
        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> { { "name", "Upgrades" } });
        soundManager.PlayPopupOpenSound();
        OnPopupShow(upgradePopup);
    }

    public void OpenBonusPopup() {
        // On first use CheckConsent opens the GDPR popup, so OnPopupShow below finds activePopup
        // set and queues the bonus popup, which opens after the GDPR popup is destroyed.
        CheckConsent();
        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> { { "name", "Bonus" } });
        soundManager.PlayPopupOpenSound();
        OnPopupShow(bonusPopup);
    }

    public void OpenShopPopup() {
        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> { { "name", "Shop" } });
        soundManager.PlayPopupOpenSound();
        OnPopupShow(shopPopup);
    }

    public void OpenSettingsPopup() {
        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> { { "name", "Settings" } });
        soundManager.PlayPopupOpenSound();
        OnPopupShow(settingsPopup);
    }

    public void OpenAchievementPopup() {
        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> { { "name", "Achievements" } });
        soundManager.PlayPopupOpenSound();
        OnPopupShow(achievementPopup);
    }

    public void OpenGunUnlockPopup() {
        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> { { "name", "GunUnlock" } });
        soundManager.PlayPopupOpenSound();
        OnPopupShow(gunUnlockPopup);
    }

    public void OpenMissionPopup() {
        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> { { "name", "Missions" } });
        soundManager.PlayPopupOpenSound();
        OnPopupShow(missionPopup);
    }

    public void OpenPracticePopup() {
        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> { { "name", "Practice"}});
        soundManager.PlayPopupOpenSound();
        OnPopupShow(practicePopup);
    }

    public void OpenGDPRPopup() {
        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> { { "name", "GDPR" } });
        OnPopupShow(gdprPopup);
    }

    public void OpenLeaderboards () {
        PlayServicesManager.instance.OpenLeaderboards();
    }

    private void OpenRatePopup() {
        OnPopupShow(ratePopup);
    }

    /// <summary>
    /// The flag is stored in PlayerPrefs before the popup opens, so the consent popup appears only
    /// once, even across restarts and even if it is closed at once.
    /// </summary>
    private void CheckConsent() {
        if(!consentAsked) {
            consentAsked = true;
            PlayerPrefs.SetInt("consentAsked", 1);
            PlayerPrefs.Save();
            OpenGDPRPopup();
        }
    }

    /// <summary>
    /// Opens at most one entry; the next waits for that popup's destroy event or another timer
    /// tick.
    /// </summary>
    private void CheckQueue() {
        if(popupQueue.Count > 0 && activePopup == null && !rankUpAnimActive) {
            OnPopupShow(popupQueue.Dequeue());

        }
    }

    private void OnRankUp(int rank) {

        bool voted = PlayerPrefs.GetInt("voted", 0) == 1 ? true : false;

        if (!voted) {
            // Eight ranks trigger the prompt (5, 7, 9, 11, 13, 15, 17 and 18), and it goes through
            // OnPopupShow, so it is queued when a popup or the rank animation is active.
            if (rank == 5 || rank == 7 || rank == 9 || rank == 11 || rank == 13 || rank == 15 || rank == 17 || rank == 18) {
                OpenRatePopup();
            }
        }
    }

    private void OnRankAnimOpen() {
        rankUpAnimActive = true;
    }

    private void OnRankAnimClose() {
        rankUpAnimActive = false;
        CheckQueue();

        // Each hint is placed at a button found by name, so an active object named
        // GunUnlockButton, PracticeButton or MissionButton must exist when the animation closes at
        // that rank.
        if (ManagerHelper.RankManager.GetCurrentRank() == 2) {
            GameObject tut = Instantiate(featureUnlockPrefab, mainUI);
            tut.GetComponent<FeatureUnlockTutorial>().SetTutorialData(GameObject.Find("GunUnlockButton").transform.position, "You have unlocked the Skins!", "gun");
        }else if (ManagerHelper.RankManager.GetCurrentRank() == 3) {
            GameObject tut = Instantiate(featureUnlockPrefab, mainUI);
            tut.GetComponent<FeatureUnlockTutorial>().SetTutorialData(GameObject.Find("PracticeButton").transform.position, "You have unlocked the Practice Mini Games!", "practice");
        }else if (ManagerHelper.RankManager.GetCurrentRank() == 4) {
            GameObject tut = Instantiate(featureUnlockPrefab, mainUI);
            tut.GetComponent<FeatureUnlockTutorial>().SetTutorialData(GameObject.Find("MissionButton").transform.position, "You have unlocked the Missions!", "mission");
        }
    }

    /// <summary>
    /// A popup shown directly is tracked and the menus are hidden; it is closed through BasePopup's
    /// destroy event, which reaches OnPopupClose.
    /// </summary>
    private void OnPopupShow(GameObject popupPrefab) {
        if(activePopup != null || rankUpAnimActive) {
            popupQueue.Enqueue(popupPrefab);

        } else {
            GameObject popObj = Instantiate(popupPrefab, mainUI);
            activePopup = popObj;

            HideUI();
        }
    }

    private void HideUI() {
        // The flag makes repeated calls do nothing, so Hide is not restarted while the menus are
        // already hidden.
        if (!menuHidden) {
            leftMenu.GetComponent<Animator>().StopPlayback();
            leftMenu.GetComponent<Animator>().Play("Hide");
            rightMenu.GetComponent<Animator>().Play("Hide");
            taskMenu.GetComponent<Animator>().Play("Hide");

            menuHidden = true;
        }
    }

    private void ShowUI() {
        if (menuHidden) {
            leftMenu.GetComponent<Animator>().Play("Show");
            rightMenu.GetComponent<Animator>().Play("Show");
            taskMenu.GetComponent<Animator>().Play("Show");

            menuHidden = false;
        }
    }

    public void ShowNotification(Sprite img, string title, string desc) {
        // Only one notification is shown at a time, and requests made while one exists are
        // dropped, not queued; after that object is destroyed, Unity's null comparison lets the
        // next one through.
        if(activeNotif == null) {
            GameObject nObj = Instantiate(
                notificationPrefab,
                transform.position,
                transform.rotation,
                mainUI);

            nObj.GetComponent<IngameNotificationScript>().SetNotification(img, title, desc);
            activeNotif = nObj;
        }
    }

    /// <summary>
    /// Both sprite getters look up the same atlas by sprite name.
    /// </summary>
    public Sprite GetUpgradeSprite(string name) {
        return uiAtlas.GetSprite(name);
    }

    public Sprite GetRankSprite(string name) {
        return uiAtlas.GetSprite(name);
    }

    public void OnBackButtonPressed() {

        if (activePopup != null) {
            // The popup's own destroy event (BasePopup) brings the menus back and advances the queue.
            Destroy(activePopup);
        } else {
            // With no popup open, back opens the quit popup; during the rank-up animation it is
            // queued like any other.
            OnPopupShow(quitPopup);
        }
    }

    /// <summary>
    /// Removing OnRankUp does nothing harmful when Start never added it, since removing an absent
    /// delegate is a no-op.
    /// </summary>
    private void OnDestroy() {
        BasePopup.OnPopupDestroy -= OnPopupClose;
        RankManager.OnRankUp -= OnRankUp;

        RankUpPanel.OnOpen -= OnRankAnimOpen;
        RankUpPanel.OnClose -= OnRankAnimClose;
    }
}
