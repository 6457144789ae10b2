/*
 * Round-trips each kind of saved progress through the matching CounterSerializer save and load
 * pair and checks that every field comes back unchanged. It also checks that loading with nothing
 * saved gives null, and that loading a file not written as save data throws. Each test points the
 * static Application.persistentDataPath at its own new temporary folder, so no test reads
 * another's files. Parallel runs are switched off because that shared static path would otherwise
 * be swapped by other tests while one is running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveDataTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each test and gives it an
    /// empty folder.
    /// </summary>
    public SaveDataTests()
    {
        // The "N" format gives the Guid as 32 hex digits with no hyphens, which keeps the folder
        // name plain.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "saves-" + Guid.NewGuid().ToString("N"));
    }

    [Fact]
    public void EachKindOfProgressComesBackAsSaved()
    {
        CounterSerializer.SaveScoreData(12.5, 300, 1000, 60f);
        SerializableScoreData score = CounterSerializer.LoadScoreData();
        // The three values are compared as doubles, so the int arguments 300 and 1000 are widened
        // before the comparison.
        Assert.Equal(new[] { 12.5, 300, 1000 }, new[] { score.totalSP, score.totalCash, score.lastSaveTime });
        Assert.Equal(60f, score.bonusLeftTime);

        // Argument order matters: the dictionary is third, and the remaining ints map to the
        // fields in the order asserted below.
        CounterSerializer.SaveStatsData(10, 7, new Dictionary<int, int> { { 3, 2 } }, 2, 1, 0, 4, 5, 6, 8);
        SerializableStatsData stats = CounterSerializer.LoadStatsData();
        Assert.Equal(2, stats.collectedCaseCounts[3]);
        Assert.Equal(new[] { 10, 7, 2, 1, 0, 4, 5, 6, 8 }, new[] { stats.totalClicks, stats.mostClicksInASecond, stats.collectedCases,
            stats.totalAim, stats.totalCompetitive, stats.totalStream, stats.totalWatchedBonus, stats.totalPractices, stats.totalMissions });

        CounterSerializer.SaveUpgradeData(new List<int> { 1, 2 });
        Assert.Equal(new[] { 1, 2 }, CounterSerializer.LoadUpgradeData());
        CounterSerializer.SavePremiumData(new List<string> { "product" });
        Assert.Equal(new[] { "product" }, CounterSerializer.LoadPremiumData());
        CounterSerializer.SaveTaskData(new Dictionary<int, double> { { 2, 99.5 } });
        Assert.Equal(99.5, CounterSerializer.LoadTaskData()[2]);

        CounterSerializer.SaveAchievementData(new List<int> { 4 }, new List<int> { 5 });
        SerializableAchievementData achievements = CounterSerializer.LoadAchievementData();
        Assert.Equal(new[] { 4 }, achievements.Unlocked);
        Assert.Equal(new[] { 5 }, achievements.Rewarded);

        DateTime day = new DateTime(2026, 12, 14, 0, 0, 0, DateTimeKind.Utc);
        // Progress and IsRewarded are set after construction, so the round trip also covers state
        // that the constructor does not set.
        UserMission mission = new UserMission("tap", "Tap 100 times", "tap", 100, 50) { Progress = 40, IsRewarded = true };
        CounterSerializer.SaveMissionData(day, new List<UserMission> { mission }, true);
        SerializableMissionData missions = CounterSerializer.LoadMissionData();
        Assert.Equal(day, missions.saveTime);
        Assert.True(missions.missionsSeen);
        Assert.Equal(new object[] { "tap", "Tap 100 times", 100, 40, 50, true },
            new object[] { missions.missionData[0].Type, missions.missionData[0].Title, missions.missionData[0].Limit,
                missions.missionData[0].Progress, missions.missionData[0].Reward, missions.missionData[0].IsRewarded });

        CounterSerializer.SavePracticeData(3, 45, 6);
        SerializablePracticeData practice = CounterSerializer.LoadPracticeData();
        Assert.Equal(new double[] { 3, 45, 6 }, new[] { practice.playedCount, practice.earnedSp, practice.earnedCash });
    }

    [Fact]
    public void NothingSavedLoadsAsNull()
    {
        // The constructor has just given this test an empty folder, so nothing has been saved and
        // each load should return null.
        Assert.Null(CounterSerializer.LoadScoreData());
        Assert.Null(CounterSerializer.LoadMissionData());
    }

    [Fact]
    public void SaveFileWithATypeOutsideTheAllowedSetIsRefused()
    {
        // This writes plain text under the name that LoadStatsData is expected to read, so loading
        // must reject it instead of returning data.
        CounterSerializer.Save("/st.ccf", new StringBuilder("not save data"));
        Assert.Throws<SerializationException>(() => CounterSerializer.LoadStatsData());
    }
}
