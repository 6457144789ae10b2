/*
 * Drives the game through HostRun sessions and checks main-scene rules: offline earnings and the
 * video bonus, rank limits and skipped-rank rewards, the gun tier picked by tap rate, queued
 * popups, daily mission renewal across UTC days, the order of shop tiers and a declined purchase.
 * Each test starts a run, sometimes over a folder filled by Seed or CounterSerializer first,
 * advances it with Do commands such as waits, clicks, pause and resume, and reads the result from
 * the managers or from the text dump that Show returns. Runs are disposed at the end of their
 * using blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the main-scene jobs rest on, through the game's own managers as the host joins them.</summary>
public class MainRuleTests : HostTest
{
    /// <summary>
    /// Thirty hours away counts as 86 400 s: cash is 86 400 x 1, and skill is 86 400 plus 1 000
    /// extra from the 1 000 doubled bonus seconds, giving 87 400. The second run is away 2 000 s
    /// with 5 000 bonus seconds: skill is 2 000 x 2 = 4 000, cash is 2 000, and 3 000 bonus seconds
    /// should remain.
    /// </summary>
    [Fact]
    public void OfflineEarningsAreCappedAtADayAndOnlyBonusSecondsAreMultiplied()
    {
        // Rank 2 earns 1 skill point and 1 cash a second; the video bonus doubles skill only.
        using (HostRun run = new HostRun(Seed(300, 0, 30 * 3600, 1000))) {
            run.Do("wait 0.5");
            Assert.Contains("You have earned 87.400K Skill Points and 86.400K Cash", run.Show("MainUI/OfflineNotifier(Clone)"));
            // All 1 000 bonus seconds fall within the capped absence, so none are left.
            Assert.True(AppodealManager.instance.GetRemainingSeconds() <= 0);
        }
        using (HostRun run = new HostRun(Seed(300, 0, 2000, 5000))) {
            run.Do("wait 0.5");
            // The last digit is matched loosely so a few extra elapsed seconds do not fail the
            // test.
            Assert.Matches(@"You have earned 4\.00\dK Skill Points and 2\.00\dK Cash", run.Show("MainUI/OfflineNotifier(Clone)"));
            // 5 000 - 2 000 = 3 000 left, and the lower bound allows for a few seconds spent since
            // loading.
            Assert.InRange(AppodealManager.instance.GetRemainingSeconds(), 2990f, 3000f);

            // Back after 30 hours: the bonus left is used up on resume as well.
            run.Do("pause");
            // The save is rewritten while paused, so the resume sees a 30-hour absence and only 3
            // 000 bonus seconds, fewer than the capped 86 400.
            CounterSerializer.SaveScoreData(300, 0, Utility.GetCurrentTimestamp() - 30 * 3600, 3000);
            run.Do("resume", "wait 0.5");
            Assert.True(AppodealManager.instance.GetRemainingSeconds() <= 0);
        }
    }

    [Fact]
    public void RanksFollowTheSummedLimitsAndSkippedRanksStillPay()
    {
        using (HostRun run = new HostRun()) {
            run.Do("wait 1");
            // 49 skill points stay below the first limit of 50, so rank 0 holds. The 50th point
            // lifts the player to rank 1, and the waits give the rank check time to run before
            // each assertion.
            ManagerHelper.ScoreManager.IncreaseSkillPoint(49);
            run.Do("wait 1.2");
            Assert.Equal(0, ManagerHelper.RankManager.GetCurrentRank());
            ManagerHelper.ScoreManager.IncreaseSkillPoint(1);
            run.Do("wait 6.5");
            Assert.Equal(1, ManagerHelper.RankManager.GetCurrentRank());

            // 37 350 skill points pass the limits of ranks 2 to 6 at once: one panel, every reward.
            ManagerHelper.ScoreManager.IncreaseSkillPoint(37300);
            // 50 + 37 300 = 37 350 skill points in all.
            run.Do("wait 1.2");
            Assert.Equal(6, ManagerHelper.RankManager.GetCurrentRank());
            string screen = run.Show("MainUI");
            // Only one RankUpPanel line appears in the dump, though five ranks were crossed in one
            // step.
            Assert.Single(screen.Split('\n'), l => l.Contains("RankUpPanel(Clone)"));
            Assert.Contains("RankText \"Silver Elite Master\"", screen);
            Assert.Contains("RankImg <rank6>", screen);
            // (1 + 5 + 25) x 2 skill points and (1 + 5) x 2 cash a second.
            Assert.Contains("SkillPerSecondText \"+62.000 per second\"", screen);
            Assert.Contains("CashPerSecondText \"+12.000 per second\"", screen);
        }
    }

    [Fact]
    public void GunTierFollowsTheTapRate()
    {
        using (HostRun run = new HostRun()) {
            run.Do("wait 1");
            // gun() takes the second line of the GunContainer dump and returns its first word, the
            // name of the first child listed there.
            Func<string> gun = () => run.Show("MainUI/GunContainer").Split('\n')[1].Trim().Split(' ')[0];
            // Exactly 16 taps is not more than 16, so the pistol stays.
            run.Do("click MainUI/TapArea 16");
            Assert.Equal("PistolContainer", gun());
            // More than 16 taps in 4 s, 24 in 6 s, 48 in 8 s, 60 in 10 s.
            foreach (var step in new[] { Tuple.Create(1, "SMG"), Tuple.Create(8, "Rifle"), Tuple.Create(24, "AWP"), Tuple.Create(12, "Knife") }) {
                // The taps add up to 17, 25, 49 and 61 in all, each one just past the next
                // threshold.
                run.Do("click MainUI/TapArea " + step.Item1);
                Assert.Equal(step.Item2 + "Container", gun());
            }
            // After 11 s every tap is outside the 10 s window, so the tier drops back to the
            // pistol.
            run.Do("wait 11");
            Assert.Equal("PistolContainer", gun());
        }
    }

    [Fact]
    public void PopupsAskedForWhileOneIsOpenOrTheRankPanelPlaysOpenInTurn()
    {
        using (HostRun run = new HostRun()) {
            // Three popups are asked for at once, but only the first opens. Each close lets the
            // next one open, in the order they were asked for.
            run.Do("wait 1", "click " + Left + "SettingsButton", "click " + Left + "ShopButton", "click " + Right + "UpgradeButton", "wait 0.5");
            foreach (string popup in new[] { "SettingsPopup", "ShopPopup", "UpgradePopup" }) {
                Assert.Equal(new[] { popup }, Popups(run));
                run.Do("click MainUI/" + popup + "(Clone)/CloseButton", "wait 0.5");
            }
            Assert.Equal(new string[0], Popups(run));

            // 50 skill points reach rank 1, so the rank-up panel shows, and the Settings request
            // made while it is up is held back.
            ManagerHelper.ScoreManager.IncreaseSkillPoint(50);
            run.Do("wait 1.2", "click " + Left + "SettingsButton", "wait 0.5");
            Assert.NotNull(GameObject.Find("MainUI/RankUpPanel(Clone)"));
            Assert.Equal(new string[0], Popups(run));
            // Once the panel is gone, the held Settings popup opens.
            run.Do("wait 10");
            Assert.Equal(new[] { "SettingsPopup" }, Popups(run));
        }
    }

    [Fact]
    public void MissionsOfAnEarlierUtcDayAreReplaced()
    {
        // seed writes a fresh folder with three missions saved at the given time, the tap one
        // already at progress 7, so kept missions can be told apart by their title and progress.
        Func<DateTime, string> seed = day => {
            string dir = Seed(0);
            CounterSerializer.SaveMissionData(day, new List<UserMission> {
                new UserMission(DailyMissionManager.TYPE_CLICK, "Seeded", "tap", 100, 50) { Progress = 7 },
                new UserMission(DailyMissionManager.TYPE_CASE, "Seeded", "case", 100, 50),
                new UserMission(DailyMissionManager.TYPE_PRACTICE, "Seeded", "gamepad", 100, 50) }, true);
            return dir;
        };
        Func<string> missions = () => string.Join(",", ManagerHelper.DailyMissionManager.GetActiveMissions().Select(m => m.Title + " " + m.Progress));
        // These missions were saved today in UTC, so they load unchanged.
        using (HostRun run = new HostRun(seed(DateTime.UtcNow.Date))) {
            run.Do("wait 2");
            Assert.Equal("Seeded 7,Seeded 0,Seeded 0", missions());
        }
        // Saved a second before today's UTC midnight: kept at the start, replaced by the day check.
        using (HostRun run = new HostRun(seed(DateTime.UtcNow.Date.AddSeconds(-1)))) {
            run.Do("wait 0.1");
            Assert.Equal("Seeded 7,Seeded 0,Seeded 0", missions());
            run.Do("wait 1.5");
            Assert.DoesNotContain("Seeded", missions());
            Assert.All(ManagerHelper.DailyMissionManager.GetActiveMissions(), m => Assert.Equal(0, m.Progress));

            // Each later UTC day starts afresh, also when the pick repeats a mission used before.
            FieldInfo saveTime = typeof(DailyMissionManager).GetField("saveTime", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int day = 0; day < 8; day++) {
                // Every mission is completed and rewarded first, so a reset shows as both fields
                // going back.
                ManagerHelper.DailyMissionManager.GetActiveMissions().ForEach(m => { m.Progress = m.Limit; m.IsRewarded = true; });
                saveTime.SetValue(ManagerHelper.DailyMissionManager, DateTime.UtcNow.Date.AddDays(-1));
                run.Do("wait 0.1");
                Assert.All(ManagerHelper.DailyMissionManager.GetActiveMissions(), m => Assert.False(m.Progress > 0 || m.IsRewarded));
            }
        }
    }

    [Fact]
    public void ShopOffersEachTierOnlyAfterTheLowerOnes()
    {
        // Every product id; owning them all should empty the shop.
        string[] all = { "bonusupgradethree", "bonusupgradefour", "bonusupgradefive", "bonusupgradecash", "doubleskill", "tripleskill", "pentaskill" };
        Func<string[], string> onSale = owned => {
            string dir = Seed(1);
            CounterSerializer.SavePremiumData(owned.ToList());
            using (HostRun run = new HostRun(dir)) {
                run.Do("wait 0.5");
                return string.Join(",", ManagerHelper.IAPManager.GetAvailableProducts().Select(p => p.definition.id));
            }
        };
        // Owning bonusupgradethree and doubleskill puts the next step of each line on sale,
        // bonusupgradefour and tripleskill, while bonusupgradecash is still unowned and still
        // offered.
        Assert.Equal("bonusupgradefour,bonusupgradecash,tripleskill", onSale(new[] { "bonusupgradethree", "doubleskill" }));
        // With every lower step owned, only bonusupgradefive and pentaskill remain.
        Assert.Equal("bonusupgradefive,pentaskill", onSale(new[] { "bonusupgradethree", "bonusupgradefour", "bonusupgradecash", "doubleskill", "tripleskill" }));

        string full = Seed(1);
        CounterSerializer.SavePremiumData(all.ToList());
        // With every id owned, the shop shows its empty message and no product rows.
        using (HostRun run = new HostRun(full)) {
            run.Do("wait 0.5", "click " + Left + "ShopButton", "wait 0.5");
            string shop = run.Show("MainUI/ShopPopup(Clone)");
            Assert.Contains("You have bought every item in the shop!", shop);
            Assert.DoesNotContain("ProductUI", shop);
        }
    }

    [Fact]
    public void AnUnpaidPurchaseGrantsAndSavesNothing()
    {
        using (HostRun run = new HostRun()) {
            run.Do("wait 1");
            double perTap = ManagerHelper.ScoreManager.GetSkillPerTap();
            // Records how much output has been printed so far, so only the purchase's own lines
            // are searched.
            int from = run.Printed.Length;
            ManagerHelper.IAPManager.BuyProduct("doubleskill");
            Assert.Contains("[store] purchase declined: doubleskill", run.Printed.Substring(from));
            Assert.Equal(0, ManagerHelper.IAPManager.GetPurchasedCount());
            Assert.Equal(perTap, ManagerHelper.ScoreManager.GetSkillPerTap());
            // A declined purchase writes no premium save.
            Assert.Null(CounterSerializer.LoadPremiumData());
            Assert.Contains("doubleskill", ManagerHelper.IAPManager.GetAvailableProducts().Select(p => p.definition.id));
        }
    }
}
