using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A game started through the host as a player starts it, in its own data folder, with what it
/// prints kept for the test to read.
/// </summary>
public class HostRun : IDisposable
{
    public readonly string DataPath;
    public readonly HostSession Session;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public HostRun(string dataPath = null, bool bot = false, bool paced = false)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(output);
        Session = new HostSession(DataPath, bot) { Paced = paced };
        Session.Start();
    }

    /// <summary>Carries out the commands, one a line, and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) {
            Session.Execute(command);
        }
        return output.ToString().Substring(from);
    }

    public string Printed { get { return output.ToString(); } }

    public string Show(string path = null)
    {
        return Session.Show(path);
    }

    /// <summary>Ends this run (the app is closed) and starts the game again on the same saves.</summary>
    public HostRun Restart(bool paced = false)
    {
        Dispose();
        return new HostRun(DataPath, false, paced);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        EngineHost.Reset();
    }
}

/// <summary>
/// What the main-scene tests share: each starts the game through the host, fails on any exception
/// the engine logs, and may seed saves before the start.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected const string Left = "MainUI/BottomUI/LeftMenu/", Right = "MainUI/BottomUI/RightMenu/";
    protected readonly StringWriter errors = new StringWriter();
    readonly TextWriter stderr = Console.Error;

    protected HostTest()
    {
        Console.SetError(errors);
    }

    public virtual void Dispose()
    {
        Console.SetError(stderr);
        EngineHost.Reset();
        Assert.DoesNotContain("Exception", errors.ToString());
    }

    /// <summary>A new data folder holding a score save written secondsAway ago.</summary>
    protected static string Seed(double skill, double cash = 0, double secondsAway = 0, float bonusLeft = 0)
    {
        string dir = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        CounterSerializer.SaveScoreData(skill, cash, Utility.GetCurrentTimestamp() - secondsAway, bonusLeft);
        return dir;
    }

    /// <summary>The popups open on the main screen, by prefab name.</summary>
    protected static string[] Popups(HostRun run)
    {
        return run.Show("MainUI").Split('\n').Where(l => l.StartsWith("  ") && l[2] != ' ' && l.Contains("Popup(Clone)"))
            .Select(l => l.Trim().Split(' ')[0].Replace("(Clone)", "")).ToArray();
    }
}
