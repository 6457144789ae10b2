// Stands in for the Unity editor's prefabs of the main scene's popups (upgrades, bonus, shop, settings,
// achievements, rate, gun skins, quit, missions, practice, GDPR), the in-game banner and the
// feature-unlock hint, with the cards they instantiate; Build assigns them to UIManager's fields.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainPopups
{
    static Material passiveMaterial;

    public static void Build(UIManager ui)
    {
        passiveMaterial = new Material("GreyScale");
        ui.upgradePopup = UpgradePopup();
        ui.bonusPopup = BonusPopup();
        ui.shopPopup = ShopPopup();
        ui.settingsPopup = SettingsPopup();
        ui.achievementPopup = AchievementPopup();
        ui.ratePopup = RatePopup();
        ui.gunUnlockPopup = GunUnlockPopup();
        ui.quitPopup = QuitPopup();
        ui.missionPopup = MissionPopup();
        ui.practicePopup = PracticePopup();
        ui.gdprPopup = GdprPopup();
        ui.notificationPrefab = Notification();
        ui.featureUnlockPrefab = FeatureUnlock();
    }

    /// <summary>A popup root: background, BasePopup (scale-in, close, destroy event), the script and a title.</summary>
    static GameObject Popup(string name, Type script, string title)
    {
        GameObject root = B.Prefab(name, typeof(Image), typeof(BasePopup), script);
        root.GetComponent<Image>().sprite = Placeholders.Sprite("popupBg");
        B.Tmp("Title", root.transform, title);
        return root;
    }

    /// <summary>The popup's close button, wired to BasePopup.onClose.</summary>
    static void Close(GameObject popup)
    {
        Btn("CloseButton", popup.transform, popup.GetComponent<BasePopup>(), "onClose", "X");
    }

    /// <summary>A button with a TextMeshPro label child named "Text".</summary>
    static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, string label, object argument = null)
    {
        Button button = B.Btn(name, parent, target, method, argument);
        B.Tmp("Text", button.transform, label);
        return button;
    }

    /// <summary>A scroll view ("ScrollView/Viewport/Content") whose content is a grid of the given cell size.</summary>
    static GridLayoutGroup Grid(Transform parent, string name, float cellX, float cellY, float spacing)
    {
        Transform viewport = B.Go("Viewport", B.Go(name, parent).transform).transform;
        GridLayoutGroup grid = B.Go("Content", viewport, typeof(GridLayoutGroup)).GetComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(cellX, cellY);
        grid.spacing = new Vector2(spacing, spacing);
        grid.padding.top = 20;
        return grid;
    }

    /// <summary>A slider bar driven by TaskProgressBar, with its "Text" label.</summary>
    static GameObject Bar(string name, Transform parent)
    {
        GameObject bar = B.Go(name, parent, typeof(Slider), typeof(TaskProgressBar));
        B.Img("Fill", bar.transform, Placeholders.Sprite("progressFill"));
        B.Tmp("Text", bar.transform, "0 / 0");
        return bar;
    }

    static GameObject BonusPopup()
    {
        GameObject root = Popup("BonusPopup", typeof(BonusPopup), "Video Bonus");
        BonusPopup popup = root.GetComponent<BonusPopup>();
        B.Tmp("multiplierText", root.transform, "x2");
        B.Tmp("Desc", root.transform);
        B.Tmp("AdInfo", root.transform);
        Btn("WatchButton", root.transform, popup, "ShowAd", "Watch");
        Close(root);

        // The floating "not available" notice over the watch button: fades up and removes itself.
        GameObject notif = B.Prefab("NotifAnim", typeof(CanvasGroup), typeof(FadeAnimation));
        notif.GetComponent<FadeAnimation>().animationDuration = 1.5f;
        B.Text("Text", notif.transform);
        popup.notifAnim = notif;
        return root;
    }

    static GameObject SettingsPopup()
    {
        GameObject root = Popup("SettingsPopup", typeof(SettingsPopup), "Settings");
        SettingsPopup popup = root.GetComponent<SettingsPopup>();

        // The toggles get their listeners in SettingsPopup.Start (each flips its setting), so none
        // are wired here: a persistent one would flip the setting twice per change.
        Transform settings = B.Go("SettingsParent", root.transform).transform;
        B.Set(popup, "soundToggle", Toggle("SoundToggle", settings, "Sound"));
        B.Set(popup, "musicToggle", Toggle("MusicToggle", settings, "Music"));
        B.Set(popup, "notifToggle", Toggle("NotifToggle", settings, "Notifications"));

        Transform buttons = B.Go("ButtonParent", root.transform).transform;
        Btn("RateButton", buttons, popup, "OpenStorePage", "Rate Us");
        Btn("ContactButton", buttons, popup, "OpenContactPage", "More Games");
        Btn("FacebookButton", buttons, popup, "OpenFacebookPage", "Facebook");
        Btn("LicensesButton", buttons, popup, "ShowLicenses", "Licenses");

        GameObject licenses = B.Off(B.Go("Licenses", root.transform));
        B.Tmp("Text", licenses.transform, "Third-party licences: Unity Technologies, iTween (MIT), TextMesh Pro, Google Play Games Plugin for Unity (Apache 2.0), Appodeal SDK, Simple Android Notifications.");

        B.Set(popup, "copyright", B.Text("Copyright", root.transform, "\u00a9 Clicker"));
        Close(root);
        return root;
    }

    static Toggle Toggle(string name, Transform parent, string label)
    {
        Toggle toggle = B.Tgl(name, parent, true);
        B.Tmp("Label", toggle.transform, label);
        return toggle;
    }

    /// <summary>The rate prompt: a question, then either the rate view or the feedback view.</summary>
    static GameObject RatePopup()
    {
        GameObject root = Popup("RatePopup", typeof(FeedbackPopup), "Rate the game");
        FeedbackPopup popup = root.GetComponent<FeedbackPopup>();

        Transform question = B.Go("QuestionState", root.transform).transform;
        B.Tmp("Desc", question, "Do you enjoy playing?");
        Btn("YesButton", question, popup, "OpenRatePopup", "Yes!");
        Btn("NoButton", question, popup, "OpenFeedbackPopup", "Not really");

        Transform rate = B.Off(B.Go("RateState", root.transform)).transform;
        B.Tmp("Desc", rate, "Would you rate us on the store?");
        Btn("RateButton", rate, popup, "OpenStorePage", "Rate");
        Btn("NotNowButton", rate, popup, "OnNotNow", "Not now");

        Transform feedback = B.Off(B.Go("FeedbackState", root.transform)).transform;
        B.Tmp("Desc", feedback, "Would you tell us how we can do better?");
        Btn("FeedbackButton", feedback, popup, "OpenContactPage", "Send feedback");
        Btn("NotNowButton", feedback, popup, "OnNotNow", "Not now");
        return root;
    }

    /// <summary>Yes gets its listener in QuitGamePopup.Start; no closes the popup.</summary>
    static GameObject QuitPopup()
    {
        GameObject root = Popup("QuitPopup", typeof(QuitGamePopup), "Quit");
        B.Tmp("Desc", root.transform, "Do you want to quit the game?");
        Btn("YesButton", root.transform, null, null, "Yes");
        Btn("NoButton", root.transform, root.GetComponent<BasePopup>(), "onClose", "No");
        return root;
    }

    static GameObject PracticePopup()
    {
        GameObject root = Popup("PracticePopup", typeof(PracticePopup), "Practice");
        PracticePopup popup = root.GetComponent<PracticePopup>();
        B.Tmp("Desc", root.transform, "Play a mini game and earn Skill Points!");
        Btn("FlappyButton", root.transform, popup, "StartFlappyGrenade", "Flappy Grenade");
        Btn("ReflexButton", root.transform, popup, "StartReflex", "Reflex");
        Btn("QuickShootButton", root.transform, popup, "StartQuickShoot", "Quick Shoot");
        Close(root);
        return root;
    }

    static GameObject GdprPopup()
    {
        GameObject root = Popup("GDPRPopup", typeof(GDPRPopup), "Your Privacy");
        B.Tmp("Desc", root.transform, "We and our ad partners use device data to show personalised ads. Do you agree?");
        Btn("ConsentButton", root.transform, root.GetComponent<GDPRPopup>(), "OnConsent", "I Agree");
        Close(root);
        return root;
    }

    /// <summary>The banner: its one clip ends in the animation event that destroys it.</summary>
    static GameObject Notification()
    {
        GameObject root = B.Prefab("IngameNotification", typeof(Image), typeof(Animator), typeof(IngameNotificationScript));
        root.GetComponent<Image>().sprite = Placeholders.Sprite("notificationBg");
        Animator animator = root.GetComponent<Animator>();
        // Played at speed 0.2 (set in Awake): the banner stays 5 seconds.
        animator.AddClip("Show", 1f, "OnAnimationComplete");
        animator.defaultState = "Show";
        IngameNotificationScript script = root.GetComponent<IngameNotificationScript>();
        B.Set(script, "icon", B.Img("Icon", root.transform));
        B.Set(script, "titleText", B.Tmp("Title", root.transform));
        B.Set(script, "descText", B.Tmp("Desc", root.transform));
        return root;
    }

    /// <summary>The unlock hint: a dark panel with a hole over the feature; a click anywhere on it
    /// reaches the mask's button (OnClick).</summary>
    static GameObject FeatureUnlock()
    {
        GameObject root = B.Prefab("FeatureUnlockTutorial", typeof(FeatureUnlockTutorial));
        FeatureUnlockTutorial script = root.GetComponent<FeatureUnlockTutorial>();
        Button mask = B.Btn("Mask", root.transform, script, "OnClick");
        B.Img("Panel", mask.transform, Placeholders.Sprite("darkPanel"));
        B.Img("Arrow", root.transform, Placeholders.Sprite("arrow"));
        B.Text("Text", root.transform);
        return root;
    }
}
