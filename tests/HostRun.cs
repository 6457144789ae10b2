using System;
using System.IO;
using UnityEngine;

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
