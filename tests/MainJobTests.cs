/*
 * Plays the main scene end to end through the host: each test makes its own data folder, points
 * Application.persistentDataPath at it, optionally writes saves there, and only then starts a
 * HostRun, because the game reads the saves when it starts. The test then drives the game with
 * text commands such as "wait", "click path count", "pause" and "resume" through Do, and reads
 * state back from the host's text dump of the object tree. The helpers at the end parse that dump:
 * Text takes the quoted string on an object's own line, Number turns a shortened figure back into
 * a double, Shown checks for the host's "[show]" answer, and Card cuts one entry out of a list
 * popup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Main-scene jobs 1 to 12 of JOBS.md, each played through the host as a player would; a returning
/// player's progress is seeded into the saves before the game starts.
/// </summary>
public class MainJobTests : HostTest
{
    /// <summary>
    /// Paths are slash-separated object names under MainUI, resolved by the host for Show and
    /// click.
    /// </summary>
    const string SP = "MainUI/TopUI/SkillPointTotalUI/SkillTotalText", SPRate = "MainUI/TopUI/SkillPointTotalUI/SkillPerSecondText";
    const string Cash = "MainUI/TopUI/CashTotalUI/CashTotalText", CashRate = "MainUI/TopUI/CashTotalUI/CashPerSecondText";
    const string TapArea = "MainUI/TapArea", Gun = "MainUI/GunContainer";
    /// <summary>
    /// "(Clone)" names are prefab instances the game spawns at run time, so they exist only while
    /// shown.
    /// </summary>
    const string Case = "MainUI/RandomCase(Clone)", CasePopup = "MainUI/CaseBonusPopup(Clone)", Banner = "MainUI/IngameNotification(Clone)";
    const string Achis = "MainUI/AchievementPopup(Clone)", Stats = Achis + "/Stats/Viewport/Content/";

    /// <summary>
    /// Replaced by Restart, so it always holds the run that is current when the test ends.
    /// </summary>
    HostRun run;

    /// <summary>
    /// The run is disposed first so the console and engine are reset before the base class checks
    /// the captured error output for exceptions.
    /// </summary>
    public override void Dispose()
    {
        if (run != null) {
            run.Dispose();
        }
        base.Dispose();
    }

    [Fact]
    public void Start_PreloaderShowsLoadingThenMainLoads()
    {
        Begin();
        Assert.Contains("[scene] preloader", run.Printed);
        Assert.Equal("Loading", Text("PreloaderUI/LoadingText"));
        // The preloader's text is read before any wait, while loading has not yet advanced.
        Assert.Equal("%0", Text("PreloaderUI/ProgressText"));
        Assert.Contains("[scene] main", Do("wait 0.5"));
        Assert.False(Shown("PreloaderUI"));
        Assert.Equal("0.000", Text(SP));
        Assert.True(Shown(TapArea) && Shown(Gun + "/PistolContainer"));
    }

    [Fact]
    public void Tap_EarnsPerTapWithFloatingTextDecalAndGunTier()
    {
        Begin();
        // Three clicks at one point a tap give 3; the short wait lets the floating texts and
        // decals spawn.
        Do("wait 0.5", "click " + TapArea + " 3", "wait 0.2");
        Assert.Equal(3, Number(SP));
        string ui = Show("MainUI");
        // Matches a TapAnim line directly followed by its child Text line, indented four spaces,
        // so only the floating texts showing 1.000 are counted.
        Assert.Equal(3, Count(ui, "TapAnim(Clone)\n    Text \"1.000\""));
        Assert.Equal(3, Count(ui, "BulletDecal(Clone) <decal"));
        Do("wait 1.5");
        Assert.Equal(0, Count(Show("MainUI"), "TapAnim(Clone)") + Count(Show("MainUI"), "BulletDecal(Clone)"));

        // The gun earns the same without leaving a decal.
        Do("click " + Gun, "wait 0.2");
        // 3 from the taps plus 1 from the gun shot.
        Assert.Equal(4, Number(SP));
        Assert.Equal(0, Count(Show("MainUI"), "BulletDecal(Clone)"));

        // More than four taps a second brings the SMG (x2), more than six over ten seconds the knife.
        Do("click " + TapArea + " 20", "wait 0.2");
        Assert.True(Shown(Gun + "/SMGContainer") && !Shown(Gun + "/PistolContainer"));
        double before = Number(SP);
        Do("click " + Gun, "wait 0.2");
        // With the SMG one gun click adds 2 instead of 1.
        Assert.Equal(before + 2, Number(SP));
        Do("click " + TapArea + " 45", "wait 0.2");
        Assert.Equal("KnifeContainer <knife1>", Show(Gun).Split('\n')[1].Trim());
        // Eleven seconds without taps are enough for the knife to lapse back to the pistol.
        Do("wait 11");
        Assert.True(Shown(Gun + "/PistolContainer") && !Shown(Gun + "/KnifeContainer"));
    }

    [Fact]
    public void Income_AddsBothRatesFiveTimesASecond()
    {
        Begin(() => Score(1400)); // rank 3: 1 + 5 skill points and 1 cash a second
        Do("wait 0.5");
        Assert.Equal("+6.000 per second", Text(SPRate));
        Assert.Equal("+1.000 per second", Text(CashRate));
        // The largest cash jump between 0.05 s waits shows the payout size: 1 cash a second paid
        // five times a second gives steps of 0.2, checked against 0.19 to 0.21.
        double sp = Number(SP), cash = Number(Cash), last = cash, step = 0;
        for (int i = 0; i < 20; i++) {
            Do("wait 0.05");
            step = Math.Max(step, Number(Cash) - last);
            last = Number(Cash);
        }
        Assert.InRange(step, 0.19, 0.21);
        Do("wait 9");
        // sp was read before the loop, so ten seconds have passed (1 s of loop plus 9): 60 skill
        // points and 10 cash, each with a small margin.
        Assert.InRange(Number(SP) - sp, 57.5, 62.5);
        Assert.InRange(Number(Cash) - cash, 9.75, 10.25);
    }

    [Fact]
    public void Progress_IsRestoredAndTimeAwayIsPaid()
    {
        // Rank 5 (x2 all) with the cash upgrade bought (its id saved twice counts once), away 31 minutes:
        // 12 skill, 24 cash a second.
        Begin(() => { Score(13000, 0, 1860); CounterSerializer.SaveUpgradeData(new List<int> { 4, 4 }); });
        Do("wait 0.5");
        Assert.Equal("+24.000 per second", Text(CashRate));
        // 1860 s at 12 skill points is 22,320 (22.320K) and at 24 cash 44,640 (44.640K); the free
        // last two digits allow for a few extra seconds.
        Assert.Matches(@"^You have earned 22\.3\d\dK Skill Points and 44\.6\d\dK Cash while you were gone!$", Text("MainUI/OfflineNotifier(Clone)/Message"));
        Do("click MainUI/OfflineNotifier(Clone)/OkButton", "click " + TapArea + " 5", "pause");
        // Read after the pause, as the value the restarted game is compared with.
        double sp = Number(SP);

        // Restart keeps DataPath, so the new game loads the saves left by this one.
        run = run.Restart();
        Do("wait 0.2");
        Assert.False(Shown("MainUI/OfflineNotifier(Clone)"));
        // The bonus countdown is clamped to 0 once a second, so the save may hold up to a second below
        // zero, which the offline credit counts against the skill rate (12 a second here).
        Assert.True(Number(SP) >= sp - 12, "skill points fell on restart: " + sp + " -> " + Number(SP));
        // The 0.2 s wait at 12 a second adds about 2.4, well under the 6 allowed.
        Assert.True(Number(SP) <= sp + 6);
        Assert.Equal("+24.000 per second", Text(CashRate));

        // Back after five hours asleep: the resume pays and tells.
        Do("pause");
        // With the game paused, the save's last time is moved five hours back so the resume sees a
        // long absence.
        SerializableScoreData saved = CounterSerializer.LoadScoreData();
        CounterSerializer.SaveScoreData(saved.totalSP, saved.totalCash, saved.lastSaveTime - 5 * 3600, 0);
        Do("resume", "wait 0.2");
        // 18,000 s at 12 skill points is 216,000 (216.000K) and at 24 cash 432,000 (432.000K).
        Assert.Matches(@"^You have earned 216\.0\d\dK Skill Points and 432\.0\d\dK Cash while you were gone!$", Text("MainUI/OfflineNotifier(Clone)/Message"));
        Assert.InRange(Number(SP), saved.totalSP + 215999, saved.totalSP + 216100);
    }

    [Fact]
    public void Ranks_CrossingALimitShowsThePanelAndAppliesTheReward()
    {
        // The login flag makes the game report achievements, which the host prints as "[play
        // games]" lines.
        Begin(() => { Score(290); PlayerPrefs.SetInt("playerLoggedIn", 1); PlayerPrefs.Save(); });
        Do("wait 0.5");
        Assert.Equal("RankImg <rank1>", Show("MainUI/TopUI/RankUI/RankImg").Trim());
        // "[off]" in the dump marks an object that is not usable; the gun-unlock button gets
        // usable after the rank-up.
        Assert.Contains("[off]", Show(Right + "GunUnlockButton"));
        string printed = Do("click " + TapArea + " 15", "wait 1.2");
        Assert.Equal("Silver II", Text("MainUI/RankUpPanel(Clone)/RankText"));
        Assert.Equal("You now make 1 Cash per second!", Text("MainUI/RankUpPanel(Clone)/RewardText"));
        Assert.Contains("[play games] achievement unlocked: " + GPGSIds.achievement_silver_ii, printed);
        Assert.Equal("RankImg <rank2>", Show("MainUI/TopUI/RankUI/RankImg").Trim());
        Assert.Equal("+1.000 per second", Text(CashRate));
        // Just past the new limit the progress shows between 0 and 2.99 percent.
        Assert.Matches(@"^[0-2]\.\d\d% to next rank$", Text("MainUI/TopUI/RankUI/RankProgressBar/ProgressText"));
        Assert.DoesNotContain("[off]", Show(Right + "GunUnlockButton"));
        Do("wait 5");
        Assert.False(Shown("MainUI/RankUpPanel(Clone)"));
        Assert.Equal("You have unlocked the Skins!", Text("MainUI/FeatureUnlockTutorial(Clone)/Text"));
        Do("click MainUI/FeatureUnlockTutorial(Clone)/Mask", "wait 0.1");
        Assert.False(Shown("MainUI/FeatureUnlockTutorial(Clone)"));
    }

    [Fact]
    public void Upgrades_ListGreysUnaffordableAndBuyingAppliesTheBonus()
    {
        const string popup = "MainUI/UpgradePopup(Clone)", rows = popup + "/ScrollView/Viewport/Content";
        Begin(() => Score(100, 400));
        Do("wait 1.2");
        // The badge counts the upgrades the seeded 400 cash can pay for.
        Assert.Equal("2", Text(Right + "UpgradeButton/UpgradeNotif/UpgradeNotifText"));
        Do("click " + Right + "UpgradeButton", "wait 0.3");
        string list = Show(rows);
        // Ten rows are listed out of 30 upgrades, eight of them greyed.
        Assert.Equal(10, Count(list, "UpgradeUI(Clone)"));
        Assert.Equal(8, Count(list, "[off]"));
        Assert.Equal("0/30", Text(popup + "/Progress"));
        Assert.Equal("Gaming Mouse", Text(rows + "/UpgradeUI(Clone)/Title"));
        Assert.Equal("x2 Skill Points per tap", Text(rows + "/UpgradeUI(Clone)/Desc"));

        // Buying the first row takes 100 of the 400 cash; the list refills to ten rows, now with
        // nine greyed.
        Do("click " + rows + "/UpgradeUI(Clone)/BuyButton", "wait 0.2");
        list = Show(rows);
        Assert.Equal("300.000", Text(Cash));
        Assert.Equal("1/30", Text(popup + "/Progress"));
        Assert.Equal("Training Routine", Text(rows + "/UpgradeUI(Clone)/Title"));
        Assert.Equal(10, Count(list, "UpgradeUI(Clone)"));
        Assert.Equal(9, Count(list, "[off]"));
        Do("click " + popup + "/CloseButton", "click " + Gun, "wait 0.1");
        // The bought upgrade doubles a tap, so the gun shot shows 2.000.
        Assert.Contains("TapAnim(Clone)\n    Text \"2.000\"", Show("MainUI"));
        Do("wait 1");
        Assert.False(Shown(Right + "UpgradeButton/UpgradeNotif"));
    }

    [Fact]
    public void TrainingTask_CountsDownPaysAndSurvivesARestart()
    {
        const string task = "MainUI/TaskMenu/TaskContainer/Grid/TaskPanel(Clone)";
        // Task 1 is saved as started 27 s ago and the run is paced; with a 30 s task about 3 s
        // remain, and the bar shows 27/30 = 0.9.
        Begin(() => { Score(100); CounterSerializer.SaveTaskData(new Dictionary<int, double> { { 1, Utility.GetCurrentTimestamp() - 27 } }); }, true);
        Do("wait 0.3");
        Assert.Matches(@"^Completed in 00:00:0[1-3]$", Text(task + "/RunningState/TimeCounter"));
        Assert.Matches(@"\{0\.9\d*\}", Show(task + "/RunningState/ProgressBar"));
        double sp = Number(SP), cash = Number(Cash);
        // Three more seconds complete the task: 120 cash and 60 skill points, shown as floating
        // texts.
        Do("wait 3");
        Assert.True(Shown(task + "/ButtonState/StartButton"));
        Assert.Contains("CashAnim(Clone) <cash>\n    CTText \"120.000\"", Show("MainUI"));
        Assert.Contains("SPAnim(Clone) <star>\n    SPTText \"60.000\"", Show("MainUI"));
        Assert.InRange(Number(Cash) - cash, 120, 120.1);
        Assert.InRange(Number(SP) - sp, 62.5, 64.5); // 60 and about 3 s of income
        Do("click " + Right + "AchievementButton", "wait 0.3", "click " + Achis + "/Buttons/Stats", "wait 0.1");
        Assert.Equal("1", Text(Stats + "TotalAim/Value"));
        Assert.Equal("1", Text(Stats + "TotalTraining/Value"));

        // Restarted task: after 1.1 s, 28 to 29 of its 30 seconds remain.
        Do("click " + Achis + "/CloseButton", "click " + task + "/ButtonState/StartButton", "wait 1.1");
        Assert.Matches(@"^Completed in 00:00:2[89]$", Text(task + "/RunningState/TimeCounter"));
        // The start time survives in the save, so after another 1.1 s the countdown reads 27 to
        // 28.
        run = run.Restart(true);
        Do("wait 1.1");
        Assert.Matches(@"^Completed in 00:00:2[78]$", Text(task + "/RunningState/TimeCounter"));

        // The editor's task list in another order: each task keeps its own duration.
        UnityAction<Scene, Scene> reorder = (from, to) => { if (to.name == "main") ManagerHelper.TaskManager.tasks.Reverse(); };
        SceneManager.activeSceneChanged += reorder;
        // activeSceneChanged is static, so the finally removes the handler before it can touch
        // later runs.
        try {
            run = run.Restart(true);
            Do("wait 1.1");
        } finally {
            SceneManager.activeSceneChanged -= reorder;
        }
        // "[3]" selects a panel by position among same-named siblings; after the reversal the
        // running task sits there and still counts down from its own time.
        Assert.Matches(@"^Completed in 00:00:2[67]$", Text(task + "[3]/RunningState/TimeCounter"));
    }

    [Fact]
    public void Cases_DropFromRankTwoPayOrOfferTheVideoAndVanish()
    {
        Begin(() => Score(400)); // rank 2: 1 cash a second
        // No case appears in the first 9 s; one is clicked once 11 s have passed.
        Do("wait 9");
        Assert.False(Shown(Case));
        Do("wait 2");
        Do("click " + Case, "wait 0.1");
        Assert.False(Shown(Case));
        // 120 is two minutes of 1 cash a second; the video doubles it to 240.
        Assert.Equal("120.000", Text(CasePopup + "/CashBonus/InitReward/Text"));
        Assert.Equal("240.000", Text(CasePopup + "/CashBonus/FinalReward/Text"));
        double cash = Number(Cash);
        // Accepting plays the video and pays the doubled 240.
        Assert.Contains("[ads] rewarded video played to the end", Do("click " + CasePopup + "/YesButton", "wait 0.2"));
        Assert.False(Shown(CasePopup));
        Assert.InRange(Number(Cash) - cash, 240, 240.5);

        // With a tap bonus (the SMG) the next case pays 120 s of cash straight away.
        WaitFor(Case, 61);
        // Twenty quick taps bring the SMG, whose tap bonus makes the next case pay 120 straight
        // away with no popup.
        Do("click " + TapArea + " 20");
        cash = Number(Cash);
        Do("click " + Case, "wait 0.2");
        Assert.False(Shown(CasePopup));
        Assert.InRange(Number(Cash) - cash, 120, 120.7);

        // A case left alone vanishes within 8 to 12 seconds.
        WaitFor(Case, 61);
        // Still there 7 s after it appeared, gone by 12 s.
        Do("wait 7");
        Assert.True(Shown(Case));
        Do("wait 5");
        Assert.False(Shown(Case));
    }

    [Fact]
    public void GunSkins_EquipChangesTheGunAndACaseUnlockRaisesBannerAndBadge()
    {
        const string popup = "MainUI/GunUnlockPopup(Clone)", cards = popup + "/ScrollView/Viewport/Content";
        Begin(() => {
            Score(400);
            // One case short of a gun for every case type; the USP-S (two of case 1) is unlocked and equipped.
            CounterSerializer.SaveStatsData(0, 0, new Dictionary<int, int> { { 1, 49 }, { 2, 1 }, { 3, 2 }, { 4, 2 }, { 5, 4 }, { 6, 9 }, { 7, 19 } }, 86, 0, 0, 0, 0, 0, 0);
            // Pistol slot 2 equipped, matching the pistol2 sprite checked below.
            PlayerPrefs.SetInt("Pistol", 2);
            PlayerPrefs.SetInt("playerLoggedIn", 1);
            PlayerPrefs.Save();
        });
        Do("wait 0.5");
        Assert.Equal("PistolContainer <pistol2>", Show(Gun).Split('\n')[1].Trim());
        Do("click " + Right + "GunUnlockButton", "wait 0.3");
        // One tab label per gun type, five in all.
        Assert.Equal(5, Count(Show(popup + "/Tabs"), "Text \""));
        string list = Show(cards);
        Assert.Equal(5, Count(list, "GunUnlockUI(Clone)"));
        // Glock-18 is unlocked but not equipped: preview, x1 multiplier and an equip button.
        Assert.Matches("Img <pistol1Preview>[^(]*Text \"x1\"\n *BtnEquip", Card(list, "Glock-18"));
        Assert.Matches("Text \"x1.5\"\n *ActiveStatus", Card(list, "USP-S"));
        // One of five cases gives 1/5 = 0.2 on the progress bar.
        Assert.Matches("Progress {0.2}[^(]*Text \"1 / 5\"", Card(list, "P250"));

        // The first card is Glock-18; clicking it swaps the pistol sprite and moves the active
        // mark.
        Do("click " + cards + "/GunUnlockUI(Clone)", "wait 0.1");
        Assert.Equal("PistolContainer <pistol1>", Show(Gun).Split('\n')[1].Trim());
        Assert.Contains("ActiveStatus", Card(Show(cards), "Glock-18"));
        Assert.Contains("BtnEquip", Card(Show(cards), "USP-S"));
        Do("click " + popup + "/Tabs/SMG", "wait 0.1");
        Assert.Contains("Text \"1 / 2\"", Card(Show(cards), "MAC-10"));

        Do("click " + popup + "/CloseButton");
        WaitFor(Case, 12);
        // Declining the video still counts the case, which completes one of the one-short counts
        // and unlocks a gun.
        Do("click " + Case, "click " + CasePopup + "/NoButton", "wait 0.1");
        Assert.Equal("NEW GUN UNLOCKED!", Text(Banner + "/Title"));
        Assert.StartsWith("Unlocked ", Text(Banner + "/Desc"));
        // Six guns were unlocked at the start (five defaults and the USP-S): the leaderboard has seven.
        Assert.Contains("[play games] leaderboard " + GPGSIds.leaderboard_unlocked_guns + ": 7\n", Do("click " + Left + "LeaderboardButton"));
        Do("wait 5");
        // After the banner the gun button's badge counts the one new gun.
        Assert.Equal("1", Text(Right + "GunUnlockButton/GunNotif/GunNotifText"));
        Do("click " + Right + "GunUnlockButton", "wait 0.3");
        Assert.Equal(1, Count(Show(popup + "/Tabs"), "Notif <notif>"));
    }

    [Fact]
    public void Achievements_UnlockRewardOrderAndStats()
    {
        const string popup = Achis, cards = popup + "/Achievements/Viewport/Content";
        // Seeds 99 clicks, so a single tap reaches 100 and unlocks the first achievement.
        Begin(() => { Score(400); CounterSerializer.SaveStatsData(99, 0, null, 0, 0, 0, 0, 0, 0, 0); });
        Do("wait 1.5");
        // The badge is hidden before anything is unlocked.
        Assert.False(Shown(Right + "AchievementButton/AchiNotif"));
        Do("click " + TapArea, "wait 1.1");
        Assert.Equal("ACHIEVEMENT UNLOCKED!", Text(Banner + "/Title"));
        Assert.Equal("Unlocked Trigger Finger", Text(Banner + "/Desc"));
        Do("wait 1");
        Assert.Equal("2", Text(Right + "AchievementButton/AchiNotif/AchiNotifText")); // and "Achiever"

        Do("click " + Right + "AchievementButton", "wait 0.5");
        string list = Show(cards);
        // All 51 achievements are listed, with a reward button on the two unlocked ones.
        Assert.Equal(51, Count(list, "AchievementUI(Clone)"));
        Assert.Equal(2, Count(list, "BtnReward"));
        // The first card is the completed Trigger Finger with its completed background.
        Assert.StartsWith("AchievementUI(Clone) <achievementCompleted>\n  Icon <tap>\n  Title \"Trigger Finger\"", Show(cards + "/AchievementUI(Clone)"));
        // Clicker shows 100 of 1000 clicks, a bar at 0.1.
        Assert.Matches("Desc \"Click 1000 Times\"\n *ProgressBar {0.1}[^(]*Text \"100 / 1000\"", Card(list, "Clicker"));
        Assert.Equal("0/51", Text(popup + "/Progress"));
        double cash = Number(Cash);
        Do("click " + cards + "/AchievementUI(Clone)/BtnReward", "wait 0.2");
        Assert.InRange(Number(Cash) - cash, 62, 62.5); // 2 + 60 s of 1 cash a second
        // Progress counts rewarded achievements, now 1 of 51.
        Assert.Equal("1/51", Text(popup + "/Progress"));
        Assert.Equal(1, Count(Show(cards), "BtnReward"));

        Do("click " + popup + "/Buttons/Stats", "wait 0.1");
        Assert.Equal("100", Text(Stats + "TotalClicks/Value"));
        Assert.Equal("2", Text(Stats + "TotalAchievements/Value"));

        // Reopened: the rewarded one comes last.
        Do("click " + popup + "/CloseButton", "click " + Right + "AchievementButton", "wait 0.5");
        list = Show(cards);
        // The first title listed is Achiever, the last the rewarded Trigger Finger.
        Assert.StartsWith("Title \"Achiever\"", list.Substring(list.IndexOf("Title")));
        Assert.StartsWith("Title \"Trigger Finger\"", list.Substring(list.LastIndexOf("Title")));
    }

    [Fact]
    public void DailyMissions_ProgressFromPlayAndRewardButton()
    {
        const string popup = "MainUI/MissionPopup(Clone)", cards = popup + "/ScrollView/Viewport/Content";
        Begin(() => {
            Score(5000); // rank 4: 6 skill points a second
            // Light Tapper is saved at 498 of 500, so two taps complete it.
            CounterSerializer.SaveMissionData(DateTime.UtcNow.Date, new List<UserMission> {
                new UserMission(DailyMissionManager.TYPE_CLICK, "Light Tapper", "tap", 500, 600) { Progress = 498 },
                new UserMission(DailyMissionManager.TYPE_CASE, "Case Enthusiast", "case", 5, 600),
                new UserMission(DailyMissionManager.TYPE_PRACTICE, "Newbie Trainer", "gamepad", 5, 600) }, true);
        });
        Do("wait 1.5");
        Assert.DoesNotContain("[off]", Show(Right + "MissionButton"));
        Assert.False(Shown(Right + "MissionButton/MissionNotif"));
        Do("click " + TapArea + " 2", "wait 1.1");
        Assert.Equal("1", Text(Right + "MissionButton/MissionNotif/MissionNotifText"));

        Do("click " + Right + "MissionButton", "wait 0.2");
        string list = Show(cards);
        Assert.Equal(3, Count(list, "MissionUI(Clone)"));
        // Only the completed mission shows a reward button; Case Enthusiast shows 0/5 with an
        // empty bar.
        Assert.Matches("Desc \"Tap the screen 500 times\"\n *BtnReward", Card(list, "Light Tapper"));
        Assert.Matches("Desc \"Collect 5 cases\"\n *Progress {0}[^(]*Text \"0 / 5\"", Card(list, "Case Enthusiast"));
        Assert.Contains("Desc \"Complete 5 practice mini games\"", Card(list, "Newbie Trainer"));
        TimeSpan left = TimeSpan.Parse(Text(popup + "/Timer"), CultureInfo.InvariantCulture);
        // The timer counts down to the next UTC midnight, allowed two seconds either way.
        Assert.InRange((DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow - left).TotalSeconds, -2, 2);

        double sp = Number(SP);
        Do("click " + cards + "/MissionUI(Clone)/BtnReward", "wait 0.2");
        Assert.InRange(Number(SP) - sp, 3602, 3604); // 2 + 600 s of 6 a second
        Assert.Contains("Completed <tick>", Card(Show(cards), "Light Tapper"));
        // After collecting, no mission has a reward button and the badge clears.
        Assert.Equal(0, Count(Show(cards), "BtnReward"));
        Do("wait 1.1");
        Assert.False(Shown(Right + "MissionButton/MissionNotif"));
    }

    [Fact]
    public void VideoBonus_AfterConsentMultipliesIncomeForFourHoursUpToADay()
    {
        const string ad = "MainUI/BottomUI/LeftMenu/AdButton", popup = "MainUI/BonusPopup(Clone)";
        Begin(() => { Score(400); CounterSerializer.SavePremiumData(new List<string> { "bonusupgradecash" }); });
        Do("wait 1.2", "click " + ad, "wait 0.3");
        Assert.True(Shown(ad + "/BonusNotif"));
        // The first ad click asks for consent instead of opening the bonus popup.
        Assert.True(Shown("MainUI/GDPRPopup(Clone)") && !Shown(popup));
        Do("click MainUI/GDPRPopup(Clone)/ConsentButton", "wait 0.3");
        Assert.StartsWith("Watch videos and get x2 Skill Points and Cash for 4 hours!", Text(popup + "/Desc"));
        Assert.Equal("Watch a video now to get your Bonus!", Text(popup + "/AdInfo"));

        Assert.Contains("[ads] rewarded video played to the end", Do("click " + popup + "/WatchButton", "wait 1.1"));
        // One video gives four hours; 1.1 s later the countdown shows 03:59:5x on the popup and
        // the button.
        Assert.Matches(@"^x2 Bonus available for 03:59:5\d\nWatch videos to extend!$", Text(popup + "/AdInfo"));
        Assert.Matches(@"^03:59:5\d$", Text(ad + "/RemainingTimeText"));
        Assert.False(Shown(ad + "/BonusNotif"));
        // Rank 2 earns 1 skill point and 1 cash a second; the bonus doubles both to 2.
        Assert.Equal("+2.000 per second", Text(SPRate));
        Assert.Equal("+2.000 per second", Text(CashRate));
        Do("click " + popup + "/WatchButton 6", "wait 0.2");
        // Six more videos would add 24 hours beyond the first four, but the total stops at 24
        // hours.
        Assert.Matches(@"^x2 Bonus available for (24:00:00|23:59:5\d)\n", Text(popup + "/AdInfo"));

        Do("click " + popup + "/CloseButton", "click " + Gun, "wait 0.1");
        // The bonus doubles a tap as well, so the gun shows 2.000.
        Assert.Contains("TapAnim(Clone)\n    Text \"2.000\"", Show("MainUI"));
        Do("click " + ad, "wait 0.3");
        // Consent is given once; the next click opens the bonus popup straight away.
        Assert.True(Shown(popup) && !Shown("MainUI/GDPRPopup(Clone)"));
    }

    // A fresh data folder, seeded by the given saves, and the game started on it.
    void Begin(Action seed = null, bool paced = false)
    {
        // persistentDataPath must point at the folder before the seed runs, so the serializer
        // writes the saves where HostRun will read them.
        string dir = Path.Combine(Path.GetTempPath(), "mainjob-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        if (seed != null) {
            seed();
        }
        run = new HostRun(dir, false, paced);
    }

    // A returning player's totals, last saved the given seconds ago.
    static void Score(double sp, double cash = 0, double secondsAway = 0)
    {
        // Saved with no bonus time left.
        CounterSerializer.SaveScoreData(sp, cash, Utility.GetCurrentTimestamp() - secondsAway, 0);
    }

    // Runs host commands; anything the game threw (the engine logs it) fails the test.
    string Do(params string[] commands)
    {
        string printed = run.Do(commands);
        // Checked after every batch, so the first command that makes the game throw fails the test
        // there.
        Assert.True(errors.ToString().Length == 0, "the game threw: " + errors);
        // A "[click]" line from the host also fails the test.
        Assert.DoesNotContain("[click]", printed);
        return printed;
    }

    void WaitFor(string path, int seconds)
    {
        // Polls one simulated second at a time, stopping early once the object shows.
        for (int i = 0; i < seconds && !Shown(path); i++) {
            Do("wait 1");
        }
        Assert.True(Shown(path), path + " did not appear");
    }

    string Show(string path)
    {
        return run.Show(path);
    }

    bool Shown(string path)
    {
        // The host answers with a "[show]" message when it can't display the path, which counts as
        // not shown.
        return !run.Show(path).StartsWith("[show]");
    }

    // The text on the object at path (up to its first child's line).
    string Text(string path)
    {
        string line = run.Show(path);
        // Cuts at the first line indented two spaces, the first child, so a child's quoted text is
        // not taken.
        line = line.IndexOf("\n  ") < 0 ? line : line.Substring(0, line.IndexOf("\n  "));
        // First and last quote on the object's own line, so text holding quotes stays whole.
        int from = line.IndexOf('"'), to = line.LastIndexOf('"');
        Assert.True(to > from && from >= 0, path + ": no text in " + line);
        return line.Substring(from + 1, to - from - 1);
    }

    // A number as Utility.ShortenNumber shows it ("1.500K").
    double Number(string path)
    {
        Match m = Regex.Match(Text(path), @"^(-?[\d.]+)(K|M|B|T|)$");
        Assert.True(m.Success, path + ": not a number: " + Text(path));
        // "1.500K": the K is found at index 1 of " KMBT", giving 1.5 × 1000 = 1500; with no suffix
        // the appended space gives index 0 and a factor of 1.
        return double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) * Math.Pow(1000, " KMBT".IndexOf((m.Groups[2].Value + " ")[0]));
    }

    // A card of a list popup, from its title to the next card.
    static string Card(string list, string title)
    {
        int from = list.IndexOf("Title \"" + title + "\"");
        Assert.True(from >= 0, title + " is not listed");
        // The next card's line is the next "(Clone)" after the title; the last card runs to the
        // end.
        int to = list.IndexOf("(Clone)", from);
        return list.Substring(from, (to < 0 ? list.Length : to) - from);
    }

    static int Count(string text, string part)
    {
        // Escaped so brackets and parentheses in part match literally.
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }
}
