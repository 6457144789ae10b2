using System;
using System.IO;

/// <summary>
/// The host: plays the Unity engine's part for the game. Usage:
/// mono Host.exe [--data DIR] [--bot], then one command a line on standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.CurrentDirectory, "data");
        bool bot = false;
        for (int i = 0; i < args.Length; i++) {
            if (args[i] == "--data" && i + 1 < args.Length) {
                data = args[++i];
            } else if (args[i] == "--bot") {
                bot = true;
            } else {
                Console.Error.WriteLine("usage: Host.exe [--data DIR] [--bot] < commands");
                return 2;
            }
        }
        HostSession session = new HostSession(data, bot);
        session.Start();
        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                if (!session.Execute(line)) {
                    return 0;
                }
            } catch (FormatException e) {
                Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            } catch (ArgumentException e) {
                Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            }
        }
        session.Execute("quit");
        return 0;
    }
}
