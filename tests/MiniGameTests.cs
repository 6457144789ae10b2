using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 15-18: the practice popup starts each mini-game with main's income; each game is played
/// to its end popup and its reward is paid in main; the rules the rewards rest on.
/// </summary>
public class MiniGameTests
{
    const string Start = "click Canvas/StartOverlay/StartButton", Bonus = "MainUI/PracticeBonusPopup(Clone)/";

    /// <summary>A player at rank 3 (2000 SP: practice unlocked, 6 SP/s) who opened a mini-game from the practice popup.</summary>
    static HostRun Open(string gameButton)
    {
        string dir = Path.Combine(Path.GetTempPath(), "minigame-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        CounterSerializer.SaveScoreData(2000, 0, Utility.GetCurrentTimestamp(), 0);
        HostRun run = new HostRun(dir);
        run.Do("wait 0.5", "click MainUI/BottomUI/RightMenu/PracticeButton", "click MainUI/PracticePopup(Clone)/" + gameButton, "wait 0.1");
        UnityEngine.Random.InitState(7);
        return run;
    }

    static string Text(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path + " is not shown");
        return go.GetComponent<Text>().text;
    }

    static void Until(HostRun run, Func<bool> done, double seconds)
    {
        for (int frames = (int)(seconds * 60); !done(); frames--) {
            Assert.True(frames > 0, "timed out");
            run.Session.Execute("wait 0.01");
        }
        run.Session.Execute("wait 0.01"); // what appeared has started
    }

    static void AssertEndPopup(string popup, string score, string best, string reward)
    {
        Assert.Equal(new[] { score, best, reward },
            new[] { Text(popup + "/ScoreText"), Text(popup + "/BestText"), Text(popup + "/RewardText") });
    }

    /// <summary>Main's practice bonus popup shows the games and reward; answering it pays reward x factor.</summary>
    static void AssertPaidInMain(HostRun run, string popup, string games, double reward, string button, double factor)
    {
        run.Do("click " + popup + "/MainButton", "wait 0.5");
        Assert.Equal("You played " + games + " and earned:", Text(Bonus + "Desc"));
        Assert.Equal(Utility.ShortenNumber(reward), Text(Bonus + "Reward"));
        double before = ManagerHelper.ScoreManager.GetTotalSkillPoint();
        run.Do("click " + Bonus + button);
        // The click's frame may add one income tick (6 SP/s x 0.2 s).
        Assert.InRange(ManagerHelper.ScoreManager.GetTotalSkillPoint() - before - reward * factor, -1e-4, 1.2 + 1e-4);
        Assert.Null(GameObject.Find(Bonus.TrimEnd('/')));
        Assert.DoesNotContain("[click]", run.Printed); // every click pressed something
    }

    [Fact]
    public void FlappyScoresThroughGapsCrashesAndBothRoundsArePaidDoubledInMain()
    {
        using (HostRun run = Open("FlappyButton")) {
            run.Do(Start);
            Transform grenade = GameObject.Find("Canvas/Game/Character").transform;
            Transform obstacles = GameObject.Find("Canvas/Game/Obstacles").transform;
            // Jump whenever the grenade is 120 px below the centre of the next gap (a jump rises 294 px).
            for (int frames = 900; Text("Canvas/ScoreText") != "SCORE: 2"; frames--) {
                Assert.True(frames > 0 && GameObject.Find("FlappyEndPopup(Clone)") == null, "no score");
                float gap = 960;
                float x = float.MaxValue;
                foreach (Transform obstacle in obstacles) {
                    if (obstacle.position.x > 180 && obstacle.position.x < x) {
                        x = obstacle.position.x;
                        gap = obstacle.Find("Gap").position.y;
                    }
                }
                run.Session.Execute(grenade.position.y < gap - 120 ? "tap" : "wait 0.01");
            }
            Until(run, () => GameObject.Find("FlappyEndPopup(Clone)") != null, 3);
            AssertEndPopup("FlappyEndPopup(Clone)", "2", "2", "31.302");
            GameControl.instance.CharacterDied(); // a second collision pays nothing more

            run.Do("click FlappyEndPopup(Clone)/AgainButton", "wait 0.1", Start);
            Until(run, () => GameObject.Find("FlappyEndPopup(Clone)") != null, 3); // no taps: falls to the ground
            AssertEndPopup("FlappyEndPopup(Clone)", "0", "2", "2.000");
            AssertPaidInMain(run, "FlappyEndPopup(Clone)", "2 practice games", 33.301561, "YesButton", 2);
            Assert.Contains("[ads] rewarded video played to the end", run.Printed);
        }
    }

    /// <summary>The target is blue on the player's screen.</summary>
    static bool Blue(HostRun run)
    {
        return run.Show("Canvas/Target").Contains("<reflexTarget #0000FF>");
    }

    [Fact]
    public void ReflexScoresWhileBlueLosesFiveLivesLateAndIsPaidInMain()
    {
        using (HostRun run = Open("ReflexButton")) {
            run.Do(Start);
            Until(run, () => Blue(run), 2.2);
            run.Do("click Canvas/Target");
            Assert.Equal(new[] { "SCORE: 1", "PERFECT!" }, new[] { Text("Canvas/ScoreText"), Text("Canvas/MessageText") });
            run.Do("wait 18.5"); // five targets (at most 1 + 2 + 0.65 s each) go by untapped
            Assert.Equal("LIVES LEFT: 0", Text("Canvas/LivesText"));
            AssertEndPopup("ReflexEndPopup(Clone)", "1", "1", "2.784");
            AssertPaidInMain(run, "ReflexEndPopup(Clone)", "1 practice game", 2.783514, "NoButton", 1);
        }
    }

    [Fact]
    public void ReflexTapBeforeBlueOrAfterTheWindowCostsALifeAndTheSecondAfterIsIgnored()
    {
        using (HostRun run = Open("ReflexButton")) {
            run.Do(Start, "wait 0.5", "click Canvas/Target"); // the first second ignores taps
            Assert.Equal("LIVES LEFT: 5", Text("Canvas/LivesText"));
            run.Do("wait 1", "click Canvas/Target"); // blue comes 2 s after start
            Assert.Equal(new[] { "TOO EARLY!", "LIVES LEFT: 4" }, new[] { Text("Canvas/MessageText"), Text("Canvas/LivesText") });
            run.Do("wait 0.9", "click Canvas/Target");
            Until(run, () => Blue(run), 2.5);
            run.Do("wait 0.7"); // the window is 0.5-0.65 s at score 0
            Assert.Equal(new[] { "TOO LATE!", "LIVES LEFT: 3" }, new[] { Text("Canvas/MessageText"), Text("Canvas/LivesText") });
            run.Do("click Canvas/Target");
            Until(run, () => Blue(run), 3.5);
            run.Do("wait 0.45", "click Canvas/Target");
            Assert.Equal(new[] { "PERFECT!", "SCORE: 1", "LIVES LEFT: 3" },
                new[] { Text("Canvas/MessageText"), Text("Canvas/ScoreText"), Text("Canvas/LivesText") });
            Assert.DoesNotContain("[click]", run.Printed);
        }
    }

    [Fact]
    public void QuickShootHitsATargetLosesFiveVanishedOnesAndLateTargetsChangeNothing()
    {
        using (HostRun run = Open("QuickShootButton")) {
            run.Do(Start, "wait 1.9");
            Assert.Null(GameObject.Find("Canvas/Target(Clone)"));
            Until(run, () => GameObject.Find("Canvas/Target(Clone)") != null, 0.2);
            run.Do("click Canvas/Target(Clone)");
            Assert.Equal("SCORE: 1", Text("Canvas/ScoreText"));
            Until(run, () => GameObject.Find("QuickShootEndPopup(Clone)") != null, 8);
            Assert.Equal("LIVES LEFT: 0", Text("Canvas/LivesText"));
            AssertEndPopup("QuickShootEndPopup(Clone)", "1", "1", "0.997");
            // A target still up at the end: a hit on it, or its vanishing, pays and costs nothing.
            run.Do("click Canvas/Target(Clone)", "wait 2");
            Assert.Equal(new[] { "SCORE: 1", "LIVES LEFT: 0" }, new[] { Text("Canvas/ScoreText"), Text("Canvas/LivesText") });
            AssertPaidInMain(run, "QuickShootEndPopup(Clone)", "1 practice game", 0.997098, "NoButton", 1);
        }
    }

    [Fact]
    public void RewardCurvesFloorAtScoreZeroAndAreCappedAtHighScores()
    {
        // At 1 SP/s: the low curve is 1 at score 12 (20 for quick shoot); at 100 the cap s^0.8/4 (s^0.7/6) applies.
        Check("flappy", new[] { 0, 12, 100 }, new[] { 2, 62, 599.16 });
        Check("reflex", new[] { 0, 12, 100 }, new[] { 0, 15.25, 151.78 });
        Check("quickShooter", new[] { 0, 20, 100 }, new[] { 0, 20.33, 85.13 });
    }

    static void Check(string scene, int[] scores, double[] rewards)
    {
        using (HostRun run = new HostRun()) {
            run.Do("wait 0.5");
            SceneBridge.instance.spPerSecond = 1;
            SceneManager.LoadScene(scene);
            run.Do("wait 0.1");
            MonoBehaviour control = scene == "flappy" ? GameControl.instance
                : scene == "reflex" ? (MonoBehaviour)ReflexGameController.instance : QuickShootGameController.instance;
            MethodInfo reward = control.GetType().GetMethod("CalculateReward", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < scores.Length; i++) {
                Assert.Equal(rewards[i], (double)reward.Invoke(control, new object[] { (double)scores[i] }), 2);
            }
        }
    }
}
