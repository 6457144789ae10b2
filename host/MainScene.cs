// Stands in for the Unity editor's "main" scene: the persistent services, ManagerParent with the
// managers, IAPManager and the MainUI canvas (tap area, gun, score labels, rank, task menu, side
// menus with their buttons and badges, tutorial), fields set and buttons wired as in the editor.
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static partial class MainScene
{
    /// <summary>Set by --bot: the scene gets the Bot component.</summary>
    public static bool Bot;

    /// <summary>
    /// The one material every button passed to Lock shares. Build creates it first, so it must
    /// exist before any Lock call below.
    /// </summary>
    static Material locked;

    public static void Build()
    {
        locked = new Material("Greyscale");

        // Awake runs in creation order: the singletons first, so AppodealManager.instance and the
        // managers exist when IAPManager.Awake reapplies owned purchases. On a return from a
        // mini-game each singleton's own Awake destroys the new duplicate.
        B.Go("SceneBridge", null, typeof(SceneBridge));
        // Sound goes in with the other persistent singletons, ahead of ManagerParent, keeping to
        // the creation-order rule above.
        BuildSound();
        B.Go("AppodealManager", null, typeof(AppodealManager));
        // Kept in a local because its leaderboardBtn can only be set once the left menu's
        // leaderboard button exists.
        PlayServicesManager play = B.Go("PlayServicesManager", null, typeof(PlayServicesManager)).GetComponent<PlayServicesManager>();

        GameObject managers = B.Go("ManagerParent", null,
            typeof(TimerManager), typeof(ScoreManager), typeof(UpgradeManager), typeof(TaskManager), typeof(RankManager),
            typeof(UIManager));
        // UIManager is fetched right away: MainPopups.Build needs it, and it is the click target
        // of every side-menu button below.
        UIManager ui = managers.GetComponent<UIManager>();
        MainPopups.Build(ui);
        // DailyMissionManager and StatsManager come before PracticeManager, whose Start may pay saved
        // practice games through events they subscribe to.
        foreach (System.Type type in new[] { typeof(DailyMissionManager), typeof(StatsManager), typeof(CaseManager),
                typeof(PracticeManager), typeof(FeatureUnlockManager), typeof(TapManager), typeof(DeviceNotificationManager),
                typeof(MainLoop), typeof(TutorialManager), typeof(BackButtonHandler), typeof(ScreenshotManager) }) {
            // The components are added in array order, which is how the ordering rule above is
            // kept. Moving PracticeManager ahead of DailyMissionManager or StatsManager in the
            // array would break it.
            managers.AddComponent(type);
        }
        // TapManager is fetched here because the tap area and the gun button below route their
        // clicks to it.
        TapManager tap = managers.GetComponent<TapManager>();

        // The canvas: screen space, its centre at the screen's centre (a portrait 1080 x 1920).
        GameObject mainUI = B.Go("MainUI", null, typeof(ScreenScaler));
        // These are half of 1080 and 1920, so together with the size on the next line the canvas
        // exactly covers the screen.
        mainUI.transform.position = new Vector3(540, 960, 0);
        Size(mainUI, 1080, 1920);
        Transform main = mainUI.transform;

        // Sibling order matters: CaseManager puts a new case at index 4, behind the gun.
        B.Img("Background", main, Placeholders.Sprite("background"));
        // The canvas children are numbered in creation order: Background 0, TapArea 1, TopUI 2,
        // CaseArea 3, GunContainer 4. A case inserted at 4 pushes the gun to 5 and draws just
        // beneath it. The tap area spans the whole canvas but sits under everything created after
        // it.
        Size(B.Btn("TapArea", main, tap, "OnScreenTap").gameObject, 1080, 1920);

        // Positions are local to the canvas centre: 760 up puts TopUI at screen y 960 + 760 =
        // 1720, which is 200 below the top edge.
        Transform top = At(B.Go("TopUI", main), 0, 760);
        // The skill-point and cash blocks sit 270 either side of centre. Their GameObjects, not
        // their texts, are later given to the managers as the targets flyers head for.
        Transform spTotal = At(B.Go("SkillPointTotalUI", top), -270, 80);
        B.Img("Icon", spTotal, Placeholders.Sprite("star"));
        TextMeshProUGUI skillTotal = B.Tmp("SkillTotalText", spTotal, "0");
        TextMeshProUGUI skillSecond = B.Tmp("SkillPerSecondText", spTotal, "+0 per second");
        Transform cashTotalUI = At(B.Go("CashTotalUI", top), 270, 80);
        B.Img("Icon", cashTotalUI, Placeholders.Sprite("cash"));
        TextMeshProUGUI cashTotal = B.Tmp("CashTotalText", cashTotalUI, "0");
        TextMeshProUGUI cashSecond = B.Tmp("CashPerSecondText", cashTotalUI, "+0 per second");
        Transform rankUI = At(B.Go("RankUI", top), 0, -80);
        Image rankImg = B.Img("RankImg", rankUI, Placeholders.Sprite("rank1"));
        // The progress bar's text is wired here. RankManager gets the whole bar object near the
        // end of Build.
        GameObject rankBar = B.Go("RankProgressBar", rankUI, typeof(RankProgressBar));
        At(rankBar, 0, -90);
        B.Img("progressBar", rankBar.transform, Placeholders.Sprite("progressFill"));
        rankBar.GetComponent<RankProgressBar>().progressText = B.Tmp("ProgressText", rankBar.transform, "0.00% to next rank");

        // The case area shares the gun's position 150 above centre and is 900 x 700, a margin
        // around the 700 x 500 gun. CaseManager receives it as cases.area.
        GameObject area = B.Go("CaseArea", main);
        At(area, 0, 150);
        Size(area, 900, 700);

        // Gun taps go to OnGunTap, separately from OnScreenTap on the full-screen area behind it.
        Button gunButton = B.Btn("GunContainer", main, tap, "OnGunTap");
        GameObject gun = gunButton.gameObject;
        At(gun, 0, 150);
        Size(gun, 700, 500);
        // Only the pistol container is created without B.Off. All five containers are handed to
        // TapManager at the end.
        GameObject pistol = B.Img("PistolContainer", gun.transform).gameObject;
        GameObject smg = B.Off(B.Img("SMGContainer", gun.transform).gameObject);
        GameObject rifle = B.Off(B.Img("RifleContainer", gun.transform).gameObject);
        GameObject awp = B.Off(B.Img("AWPContainer", gun.transform).gameObject);
        GameObject knife = B.Off(B.Img("KnifeContainer", gun.transform).gameObject);

        // TaskMenu sits 430 below centre. With 1000 x 130 cells and 10 spacing, each task row
        // takes 140, so three tasks span 3 × 130 + 2 × 10 = 410.
        GameObject taskMenu = Menu("TaskMenu", main, 0, -430);
        GameObject taskContainer = B.Go("TaskContainer", taskMenu.transform);
        GridLayoutGroup grid = B.Go("Grid", taskContainer.transform, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(1000, 130);
        grid.spacing = new Vector2(0, 10);

        // 860 below centre is screen y 100. The left menu's buttons at -180 to 180 around x -300
        // span -480 to -120, and the right menu's -240 to 240 around 240 span 0 to 480, both
        // inside the ±540 half-width.
        Transform bottom = At(B.Go("BottomUI", main), 0, -860);
        GameObject left = Menu("LeftMenu", bottom, -300, 0);
        Button adButton = B.Btn("AdButton", left.transform, ui, "OpenBonusPopup");
        At(adButton.gameObject, -180, 0);
        // The ad button opens the bonus popup through UIManager and also carries BonusButton.
        adButton.gameObject.AddComponent<BonusButton>();
        // BonusManager takes the first TextMeshProUGUI under AdButton for the bonus countdown.
        B.Tmp("RemainingTimeText", adButton.transform, "BONUS");
        B.Tmp("multiplierTxt", adButton.transform, "x2");
        B.Text("Label", B.Img("BonusNotif", adButton.transform, Placeholders.Sprite("notif")).transform, "!");
        Button settings = Labelled(B.Btn("SettingsButton", left.transform, ui, "OpenSettingsPopup"), "Settings", -60);
        Button leaderboard = Labelled(B.Btn("LeaderboardButton", left.transform, ui, "OpenLeaderboards"), "Leaderboards", 60);
        // The same leaderboard button object is later given to PlayServicesManager.leaderboardBtn.
        leaderboard.gameObject.AddComponent<LeaderboardButtonScript>();
        // The shop is locked like the feature buttons, but it goes to IAPManager as shopButton
        // rather than to FeatureUnlockManager.
        Button shop = Lock(Labelled(B.Btn("ShopButton", left.transform, ui, "OpenShopPopup"), "Shop", 180));

        GameObject right = Menu("RightMenu", bottom, 240, 0);
        Button upgrades = Labelled(B.Btn("UpgradeButton", right.transform, ui, "openUpgradesPopup"), "Upgrades", -240);
        // The upgrade, achievement and gun badges go to UpgradeManager, StatsManager and
        // TapManager respectively as their notifObj.
        GameObject upgradeNotif = B.Off(Badge("UpgradeNotif", upgrades.transform, "UpgradeNotifText", "0"));
        Button achievements = Labelled(B.Btn("AchievementButton", right.transform, ui, "OpenAchievementPopup"), "Achievements", -120);
        GameObject achiNotif = B.Off(Badge("AchiNotif", achievements.transform, "AchiNotifText", "0"));
        // Skins, Practice and Missions are the three locked buttons handed to FeatureUnlockManager
        // below.
        Button gunUnlock = Lock(Labelled(B.Btn("GunUnlockButton", right.transform, ui, "OpenGunUnlockPopup"), "Skins", 0));
        GameObject gunNotif = B.Off(Badge("GunNotif", gunUnlock.transform, "GunNotifText", "0"));
        Button practice = Lock(Labelled(B.Btn("PracticeButton", right.transform, ui, "OpenPracticePopup"), "Practice", 120));
        Button mission = Lock(Labelled(B.Btn("MissionButton", right.transform, ui, "OpenMissionPopup"), "Missions", 240));
        // Stays active: DailyMissionManager.Start takes its text with GetComponentInChildren,
        // which finds nothing under an inactive object.
        GameObject missionNotif = Badge("MissionNotif", mission.transform, "MissionNotifText", "!");

        // Created as the last canvas child, the tutorial draws over everything. Its full-screen
        // Image and Button take taps before the tap area, sending them to PanelMask.OnClick.
        // TutorialManager receives it as beginningTutorial.
        GameObject tutorial = B.Go("Tutorial", main, typeof(Image), typeof(PanelMask), typeof(Button));
        Size(tutorial, 1080, 1920);
        tutorial.GetComponent<Button>().onClick.AddPersistentListener(tutorial.GetComponent<PanelMask>(), "OnClick");
        B.Text("Text", tutorial.transform, "Tap the screen or the gun to earn Skill Points!");
        B.Img("TapIcon", tutorial.transform, Placeholders.Sprite("tap")).gameObject.AddComponent<TapAnimation>();

        // Created after the managers and the canvas, following the creation-order note at the top.
        IAPManager iap = B.Go("IAPManager", null, typeof(IAPManager)).GetComponent<IAPManager>();
        iap.shopButton = shop.gameObject;

        if (Bot) {
            // The global:: prefix is needed because inside this class the simple name Bot resolves
            // to the static bool field, not the Bot type.
            B.Go("Bot", null, typeof(global::Bot));
        }

        // Prefabs the managers instantiate.
        GameObject cashFlyer = CashFlyerPrefab();
        GameObject skillFlyer = SkillFlyerPrefab();

        ScreenScaler scaler = mainUI.GetComponent<ScreenScaler>();
        // Only the gun is listed for scaling. Popups get an empty array rather than null.
        scaler.objectsToBeScaled = new[] { gun };
        scaler.popupsToBeScaled = new GameObject[0];

        play.leaderboardBtn = leaderboard.gameObject;

        ui.leftMenu = left;
        ui.rightMenu = right;
        ui.taskMenu = taskMenu;
        ui.mainUI = main;
        ui.uiAtlas = Placeholders.Atlas;

        ScoreManager score = managers.GetComponent<ScoreManager>();
        score.offlineNotifier = OfflineNotifierPrefab();
        score.offlineNotifierQuestion = OfflineNotifierQuestionPrefab();
        score.mainUI = main;
        score.skillTotalText = skillTotal;
        score.skillSecondText = skillSecond;
        score.cashTotalText = cashTotal;
        score.cashSecondText = cashSecond;

        UpgradeManager upgradeManager = managers.GetComponent<UpgradeManager>();
        upgradeManager.notifObj = upgradeNotif;
        // Each manager's data list is loaded from its own JSON file: upgrades, tasks, ranks,
        // cases, achievements and guns.
        upgradeManager.allUpgrades = GameData.Load<Upgrade>("upgrades.json");

        TaskManager tasks = managers.GetComponent<TaskManager>();
        tasks.taskUI = TaskPanelPrefab();
        tasks.spAnim = skillFlyer;
        tasks.cashAnim = cashFlyer;
        // The flyer targets are the SkillPointTotalUI and CashTotalUI containers, not their text
        // labels.
        tasks.spAnimTarget = spTotal.gameObject;
        tasks.cashAnimTarget = cashTotalUI.gameObject;
        tasks.tasks = GameData.Load<Task>("tasks.json");

        RankManager ranks = managers.GetComponent<RankManager>();
        ranks.rankImgContainer = rankImg.gameObject;
        ranks.rankProgressBar = rankBar;
        ranks.rankUpPanel = RankUpPanelPrefab();
        ranks.ranks = GameData.Load<Rank>("ranks.json");

        CaseManager cases = managers.GetComponent<CaseManager>();
        cases.randomCasePrefab = RandomCasePrefab();
        cases.area = area;
        cases.cashUI = cashFlyer;
        cases.caseBonusPopup = CaseBonusPopupPrefab();
        cases.mainUI = main;
        cases.cases = GameData.Load<Case>("cases.json");

        PracticeManager practiceManager = managers.GetComponent<PracticeManager>();
        practiceManager.practiceBonusPopup = PracticeBonusPopupPrefab();
        practiceManager.spUI = skillFlyer;
        practiceManager.mainUI = main;

        StatsManager stats = managers.GetComponent<StatsManager>();
        stats.notifObj = achiNotif;
        stats.cashAnim = cashFlyer;
        stats.cashTarget = cashTotalUI.gameObject;
        stats.allAchievements = GameData.Load<Achievement>("achievements.json");

        FeatureUnlockManager features = managers.GetComponent<FeatureUnlockManager>();
        // Only these three buttons are given to FeatureUnlockManager. The shop's lock is left to
        // IAPManager.
        features.gunUnlockButton = gunUnlock.gameObject;
        features.practiceButton = practice.gameObject;
        features.missionButton = mission.gameObject;

        tap.gunContainer = gun;
        tap.pistolContainer = pistol;
        tap.smgContainer = smg;
        tap.rifleContainer = rifle;
        tap.awpContainer = awp;
        tap.knifeContainer = knife;
        tap.mainUI = main;
        tap.SPAnim = TapAnimPrefab();
        tap.decalPrefab = DecalPrefab();
        // Three decal sprites; Placeholders returns the same Sprite for a repeated name.
        tap.decals = new[] { Placeholders.Sprite("decal1"), Placeholders.Sprite("decal2"), Placeholders.Sprite("decal3") };
        tap.notifObj = gunNotif;
        tap.guns = GameData.Load<Gun>("guns.json");

        DailyMissionManager missions = managers.GetComponent<DailyMissionManager>();
        // This badge is the one that stays active, as the note at its creation explains.
        missions.notifObj = missionNotif;
        missions.skillAnim = skillFlyer;
        missions.skillTarget = spTotal.gameObject;

        managers.GetComponent<TutorialManager>().beginningTutorial = tutorial;
    }

    /// <summary>SoundManager with its sound system child (effects source first, music second), so both persist together.</summary>
    static void BuildSound()
    {
        // Twelve clips are set, including the flappy and reflex ones used outside the main scene.
        // Repeated names return the same AudioClip instance.
        SoundManager sound = B.Go("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        sound.soundSystem = B.Go("SoundSystem", sound.transform, typeof(AudioSource), typeof(AudioSource));
        sound.music = Placeholders.Clip("music");
        sound.tapSound = Placeholders.Clip("tap");
        sound.criticalTapSound = Placeholders.Clip("criticalTap");
        sound.popupOpenSound = Placeholders.Clip("popupOpen");
        sound.caseCollectSound = Placeholders.Clip("caseCollect");
        sound.taskCompleteSound = Placeholders.Clip("taskComplete");
        sound.taskStartedSound = Placeholders.Clip("taskStarted");
        sound.upgradePurchasedSound = Placeholders.Clip("upgradePurchased");
        sound.flappyTapSound = Placeholders.Clip("flappyTap");
        sound.flappyNadeSound = Placeholders.Clip("flappyNade");
        sound.reflexCorrectSound = Placeholders.Clip("reflexCorrect");
        sound.reflexWrongSound = Placeholders.Clip("reflexWrong");
    }

    /// <summary>A side or task menu: its Animator has the Show and Hide states UIManager plays.</summary>
    static GameObject Menu(string name, Transform parent, float x, float y)
    {
        // Both clips last 0.3 seconds. With Show as the default state, the menus start shown.
        GameObject go = B.Go(name, parent);
        At(go, x, y);
        Animator animator = go.AddComponent<Animator>();
        animator.AddClip("Show", 0.3f);
        animator.AddClip("Hide", 0.3f);
        animator.defaultState = "Show";
        return go;
    }

    /// <summary>A notification badge with its count text.</summary>
    static GameObject Badge(string name, Transform button, string textName, string text)
    {
        // The badge is offset 50 right and 50 up from its button's centre. The caller keeps its
        // text name so each manager can find it.
        GameObject badge = B.Img(name, button, Placeholders.Sprite("notif")).gameObject;
        At(badge, 50, 50);
        B.Tmp(textName, badge.transform, text);
        return badge;
    }

    /// <summary>
    /// Places the button at x on its menu's row (y 0) and adds a Label text. It returns the same
    /// button, so it chains into Lock.
    /// </summary>
    static Button Labelled(Button button, string label, float x)
    {
        At(button.gameObject, x, 0);
        B.Text("Label", button.transform, label);
        return button;
    }

    /// <summary>The locked look: greyscale material and the button off, until a script unlocks it.</summary>
    static Button Lock(Button button)
    {
        // Only the Button component is disabled, so the greyed icon stays visible while clicks are
        // ignored. The button must carry an Image, or this line throws.
        button.GetComponent<Image>().material = locked;
        button.enabled = false;
        return button;
    }

    /// <summary>
    /// Sets the position relative to the parent and returns the transform, so calls can be nested
    /// as with TopUI and RankUI.
    /// </summary>
    static Transform At(GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go.transform;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the object has a plain Transform instead of a
    /// RectTransform.
    /// </summary>
    static void Size(GameObject go, float width, float height)
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
    }
}
