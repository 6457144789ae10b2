/*
 * Plays main-scene features through HostRun as a player would: shop purchases and their restoring,
 * settings toggles and links, leaderboard sign-in, the back key, the rate and consent prompts,
 * reminder notifications, and the first-start tutorial, screenshot key and bot. Helpers turn the
 * host's text output into arrays: product titles from the shop dump, the enabled flags of the
 * sound system's audio sources, and reminder day counts from printed notification lines.
 * Persistence is checked by restarting, and RestartAt also rewrites the score so a test can jump
 * close to a chosen rank. Tests that replace their run keep it in a variable disposed in finally,
 * so the last run is closed even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Main-scene jobs 13, 14 and 19-23, played through the host as a player would.</summary>
public class MoreJobTests : HostTest
{
    const string Shop = "MainUI/ShopPopup(Clone)/", Settings = "MainUI/SettingsPopup(Clone)/", Rate = "MainUI/RatePopup(Clone)/";

    static string[] Titles(HostRun run)
    {
        // Collects every Title "..." value from the shop content dump, trimmed and in listed
        // order, so the tests can compare the order of the visible products.
        return Regex.Matches(run.Show(Shop + "ScrollView/Viewport/Content"), "Title \"([^\"]*)\"").Cast<Match>()
            .Select(m => m.Groups[1].Value.Trim()).ToArray();
    }

    static bool[] AudioOn()
    {
        // Gives one flag per AudioSource on the sound system. The tests expect exactly two and
        // take the second as the music source.
        return SoundManager.instance.soundSystem.GetComponents<AudioSource>().Select(a => a.enabled).ToArray();
    }

    static int[] ReminderDays(string printed)
    {
        // Only scheduled lines are counted, each giving its day number in print order, so
        // cancellations and other output are ignored.
        return Regex.Matches(printed, @"\[notifications\] scheduled #\d+ in (\d+) day").Cast<Match>()
            .Select(m => int.Parse(m.Groups[1].Value)).ToArray();
    }

    /// <summary>Closes the game and starts it again with the skill points set to sp.</summary>
    static HostRun RestartAt(HostRun run, double sp)
    {
        // The score file is written after the old run is disposed, into the same folder the new
        // run starts from, so the new session loads sp.
        run.Dispose();
        Application.persistentDataPath = run.DataPath;
        CounterSerializer.SaveScoreData(sp, 0, Utility.GetCurrentTimestamp(), 0);
        return new HostRun(run.DataPath);
    }

    [Fact]
    public void Job13_ShopListsTiersInOrderDeclinesUnpaidAndReappliesOwned()
    {
        HostRun run = new HostRun();
        try {
            run.Do("wait 1", "click " + Left + "ShopButton", "wait 0.5");
            // With nothing owned, only the first step of each line is offered.
            Assert.Equal(new[] { "Bronze TV", "Cash Bonus", "Double Skill" }, Titles(run));
            // Presses the first product row, which the log below names as bonusupgradethree.
            string buy = "click " + Shop + "ScrollView/Viewport/Content/ProductUI(Clone)/BuyButton";
            // Without approval the purchase is declined, and the list stays as it was.
            Assert.Contains("[store] purchase declined: bonusupgradethree", run.Do(buy, "wait 0.5"));
            Assert.Equal(new[] { "Bronze TV", "Cash Bonus", "Double Skill" }, Titles(run));
            // The next purchase is approved, so the same click now goes through.
            StoreStandIn.ApproveNextPurchase();
            Assert.Contains("[store] purchase approved: bonusupgradethree", run.Do(buy, "wait 0.5"));

            // After the restart, the owned upgrade is applied again: Silver TV takes Bronze TV's
            // place, and the ad button shows x3.
            run = run.Restart();
            run.Do("wait 1.5", "click " + Left + "ShopButton", "wait 0.5");
            // Not the whole list: the store connection is static (IAPManager.cs:24), so a purchase
            // reaches the first IAPManager of this process, which may hold other tests' products.
            Assert.Contains("Silver TV", Titles(run));
            Assert.DoesNotContain("Bronze TV", Titles(run));
            Assert.Contains("multiplierTxt \"x3\"", run.Show(Left + "AdButton"));
        } finally {
            run.Dispose();
        }
    }

    [Fact]
    public void Job14_SettingsTogglesTakeEffectAndAreKeptLinksOpenLicencesShow()
    {
        HostRun run = new HostRun();
        try {
            run.Do("wait 1", "click " + Left + "SettingsButton", "wait 0.5");
            // The settings dump carries the app version string.
            Assert.Contains("Version: " + Application.version + "\"", run.Show(Settings.TrimEnd('/')));
            // Turning both off disables both audio sources.
            run.Do("click " + Settings + "SettingsParent/SoundToggle", "click " + Settings + "SettingsParent/MusicToggle");
            Assert.Equal(new[] { false, false }, AudioOn());
            // Of the four buttons, three open addresses and the licences button opens a view.
            string opened = run.Do("click " + Settings + "ButtonParent/RateButton", "click " + Settings + "ButtonParent/ContactButton",
                "click " + Settings + "ButtonParent/FacebookButton", "click " + Settings + "ButtonParent/LicensesButton");
            // The store page, then the developer and social pages: one address each.
            Assert.Equal(new[] { "market://details?id=", "https://", "https://" },
                Regex.Matches(opened, @"\[open url\] (market://details\?id=|https://)\S+").Cast<Match>().Select(m => m.Groups[1].Value));
            // The licences view hides both the toggle group and the button group.
            string view = run.Show(Settings.TrimEnd('/'));
            Assert.Contains("Licenses", view);
            Assert.DoesNotContain("ButtonParent", view);
            Assert.DoesNotContain("SettingsParent", view);

            // After the restart the sound and music toggles are still off, and the notification
            // toggle, never touched, is still on.
            run = run.Restart();
            run.Do("wait 1", "click " + Left + "SettingsButton", "wait 0.5");
            Assert.Equal(new[] { false, false }, AudioOn());
            string toggles = run.Show(Settings + "SettingsParent");
            Assert.Contains("SoundToggle [ ]", toggles);
            Assert.Contains("MusicToggle [ ]", toggles);
            Assert.Contains("NotifToggle [on]", toggles);

            // Music switched back on repeats 145.4 s later, with no repeat left from the start with music off.
            AudioSource music = SoundManager.instance.soundSystem.GetComponents<AudioSource>()[1];
            run.Do("click " + Settings + "SettingsParent/MusicToggle", "wait 145");
            Assert.Equal(0f, music.time);
            run.Do("wait 1.5");
            Assert.Equal(1.52f, music.time);
        } finally {
            run.Dispose();
        }
    }

    [Fact]
    public void Job19_LeaderboardButtonSignsInAndShowsScoresPostedOnceSignedIn()
    {
        // 777 billion skill points post as 3777 (Utility.ShortenScore).
        using (HostRun run = new HostRun(Seed(777e9))) {
            string skill = "[play games] leaderboard " + GPGSIds.leaderboard_skill_score + ": 3777";
            // The first press starts the sign-in and shows the leaderboard, but the skill score is
            // not posted yet.
            string first = run.Do("wait 1", "click " + Left + "LeaderboardButton");
            Assert.Contains("[play games] leaderboard", first);
            Assert.DoesNotContain(skill, first);
            // Eleven seconds later the player is signed in, and the second press posts the score.
            Assert.Contains(skill, run.Do("wait 11", "click " + Left + "LeaderboardButton"));
        }
    }

    [Fact]
    public void Job20_BackKeyClosesThePopupElseAsksToQuit()
    {
        HostRun run = new HostRun();
        try {
            // With no popup open, back opens the quit prompt, and back again closes it.
            run.Do("wait 1", "key Escape", "wait 0.5");
            Assert.Equal(new[] { "QuitPopup" }, Popups(run));
            run.Do("key Escape", "wait 0.5");
            Assert.Equal(new string[0], Popups(run));
            // A third back opens the prompt again, and Yes quits the session.
            run.Do("key Escape", "wait 0.5");
            Assert.Contains("[app] quit", run.Do("click MainUI/QuitPopup(Clone)/YesButton"));
            Assert.True(run.Session.Quit);

            // Shop is asked for while Settings is open: back closes Settings, Shop opens, back closes it.
            run = run.Restart();
            // Shop is held while Settings is open, so the back key's close of Settings is what
            // lets Shop appear.
            run.Do("wait 1", "click " + Left + "SettingsButton", "click " + Left + "ShopButton", "wait 0.5");
            Assert.Equal(new[] { "SettingsPopup" }, Popups(run));
            run.Do("key Escape", "wait 0.5");
            Assert.Equal(new[] { "ShopPopup" }, Popups(run));
            run.Do("key Escape", "wait 0.5");
            Assert.Equal(new string[0], Popups(run));
        } finally {
            run.Dispose();
        }
    }

    [Fact]
    public void Job21_RatePromptAtRanksUntilVotedAndConsentAskedOnceBeforeTheBonus()
    {
        // Rank 4, a moment before rank 5.
        HostRun run = new HostRun(Seed(12299));
        try {
            // Within 12 s the score passes rank 5 and the rate prompt appears.
            run.Do("wait 12");
            Assert.Equal(new[] { "RatePopup" }, Popups(run));
            // No leads to the feedback state, the feedback button opens the support address, and
            // Not now closes the prompt.
            string feedback = run.Do("click " + Rate + "QuestionState/NoButton", "click " + Rate + "FeedbackState/FeedbackButton",
                "click " + Rate + "FeedbackState/NotNowButton", "wait 0.5");
            Assert.Contains("[open url] http://support.example/helpCenter/contact#hkb", feedback);
            Assert.Equal(new string[0], Popups(run));
            // The first ad-button press asks for consent before the bonus opens.
            run.Do("click " + Left + "AdButton", "wait 0.5");
            Assert.Equal(new[] { "GDPRPopup" }, Popups(run));
            run.Do("click MainUI/GDPRPopup(Clone)/ConsentButton", "wait 0.5");
            Assert.Equal(new[] { "BonusPopup" }, Popups(run));

            // Not voted: asked again at rank 7; this time the player rates.
            run = RestartAt(run, 112299);
            run.Do("wait 12");
            Assert.Equal(new[] { "RatePopup" }, Popups(run));
            string rated = run.Do("click " + Rate + "QuestionState/YesButton", "click " + Rate + "RateState/RateButton", "wait 0.5");
            Assert.Single(Regex.Matches(rated, @"\[open url\] market://details\?id=\S+").Cast<Match>());
            // The consent given earlier is kept across the restart, so the bonus opens straight
            // away.
            run.Do("click " + Left + "AdButton", "wait 0.5");
            Assert.Equal(new[] { "BonusPopup" }, Popups(run));

            run = RestartAt(run, 1162299);
            // Rank 9 is reached but no prompt shows, because the player has already rated.
            Assert.Contains("rankUp rank=9", run.Do("wait 12"));
            Assert.Equal(new string[0], Popups(run));
        } finally {
            run.Dispose();
        }
    }

    [Fact]
    public void Job22_RemindersAtStartAndResumeUntilSwitchedOff()
    {
        HostRun run = new HostRun();
        try {
            run.Do("wait 1");
            // Start schedules reminders for 1, 3 and 7 days, and a pause and resume schedules the
            // same three again.
            Assert.Equal(new[] { 1, 3, 7 }, ReminderDays(run.Printed));
            Assert.Equal(new[] { 1, 3, 7 }, ReminderDays(run.Do("pause", "resume")));
            // Switching notifications off cancels them all, and the resume that follows schedules
            // nothing.
            string off = run.Do("click " + Left + "SettingsButton", "wait 0.5", "click " + Settings + "SettingsParent/NotifToggle", "pause", "resume");
            Assert.Contains("[notifications] cancelled all", off);
            Assert.Empty(ReminderDays(off));

            // The off setting survives a restart: nothing is scheduled at start or on resume, and
            // the toggle shows off.
            run = run.Restart();
            run.Do("wait 1", "pause", "resume", "click " + Left + "SettingsButton", "wait 0.5");
            Assert.Empty(ReminderDays(run.Printed));
            Assert.Contains("NotifToggle [ ]", run.Show(Settings + "SettingsParent"));
        } finally {
            run.Dispose();
        }
    }

    [Fact]
    public void Job23_FirstStartTutorialScreenshotKeyAndBot()
    {
        using (HostRun run = new HostRun()) {
            run.Do("wait 1");
            // The tutorial shows on first start, and a click on it removes it.
            Assert.Contains("Tap the screen", run.Show("MainUI/Tutorial"));
            run.Do("click MainUI/Tutorial");
            Assert.Null(GameObject.Find("MainUI/Tutorial"));
            // Key T saves a screenshot, and the test looks anywhere under the data folder for a
            // file that starts with the given four bytes.
            run.Do("key T");
            Assert.Contains(Directory.GetFiles(run.DataPath, "*", SearchOption.AllDirectories),
                f => File.ReadAllBytes(f).Take(4).SequenceEqual(new byte[] { 137, 80, 78, 71 }));
        }
        // Enough for the first upgrade (100) and not the second (300).
        using (HostRun run = new HostRun(Seed(1000, 250), bot: true)) {
            run.Do("wait 1");
            // With the bot on, the tutorial does not show.
            Assert.Null(GameObject.Find("MainUI/Tutorial"));
            // After 3 s the bot has bought one upgrade, so its progress reads 1 of its steps.
            run.Do("wait 3", "click " + Right + "UpgradeButton", "wait 0.5");
            Assert.Contains("Progress \"1/", run.Show("MainUI/UpgradePopup(Clone)"));
        }
    }
}
