using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One run of the game: registers the scene builders, loads the first scene and carries out the
/// typed commands (wait, click, tap, key, pause, resume, show, quit), running frames paced to real
/// time at Application.targetFrameRate.
/// </summary>
public class HostSession
{
    /// <summary>Frames keep to the wall clock (timers, offline earnings and daily missions use it).</summary>
    public bool Paced = true;

    readonly Stopwatch clock = new Stopwatch();
    double gameSeconds;

    public HostSession(string dataPath, bool bot)
    {
        EngineHost.Reset();
        Application.persistentDataPath = dataPath;
        MainScene.Bot = bot;
        EngineHost.RegisterScene("preloader", PreloaderScene.Build);
        EngineHost.RegisterScene("main", MainScene.Build);
        EngineHost.RegisterScene("flappy", FlappyScene.Build);
        EngineHost.RegisterScene("reflex", ReflexScene.Build);
        EngineHost.RegisterScene("quickShooter", QuickShootScene.Build);
    }

    public bool Quit { get { return EngineHost.QuitRequested; } }

    public void Start()
    {
        clock.Start();
        EngineHost.LoadScene("preloader");
        Frame();
    }

    float FrameTime {
        get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); }
    }

    /// <summary>Runs one frame, first waiting for the wall clock when paced.</summary>
    public void Frame()
    {
        float dt = FrameTime;
        gameSeconds += dt;
        if (Paced) {
            double ahead = gameSeconds - clock.Elapsed.TotalSeconds;
            if (ahead > 0) {
                Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }
        EngineHost.Step(dt);
    }

    public void Wait(double seconds)
    {
        double end = gameSeconds + seconds;
        while (gameSeconds < end - 1e-6 && !Quit) {
            Frame();
        }
    }

    /// <summary>Carries out one command line; false once the game has quit.</summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return !Quit;
        }
        string arg = words.Length > 1 ? words[1] : null;
        int count = words.Length > 2 ? int.Parse(words[2]) : 1;
        switch (words[0]) {
        case "wait":
            Wait(double.Parse(arg, CultureInfo.InvariantCulture));
            break;
        case "click":
            Click(arg, count);
            break;
        case "tap":
            for (int i = 0, n = arg == null ? 1 : int.Parse(arg); i < n && !Quit; i++) {
                EngineHost.Tap(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
                Frame();
            }
            break;
        case "key":
            EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
            Frame();
            break;
        case "pause":
            EngineHost.Pause(true);
            break;
        case "resume":
            EngineHost.Pause(false);
            Frame();
            break;
        case "show":
            Console.Write(Show(arg));
            break;
        case "quit":
            Application.Quit();
            break;
        default:
            Console.WriteLine("unknown command: " + words[0] + " (wait, click, tap, key, pause, resume, show, quit)");
            break;
        }
        return !Quit;
    }

    /// <summary>Presses the active Button or Toggle at path count times, one press a frame.</summary>
    public bool Click(string path, int count = 1)
    {
        for (int i = 0; i < count && !Quit; i++) {
            GameObject go = path == null ? null : Find(path);
            // As Unity's event system does, the click goes to the nearest Button or Toggle at or above the object.
            Component target = null;
            for (Transform t = go == null ? null : go.transform; t != null && target == null; t = t.parent) {
                target = (Component)t.GetComponent<Button>() ?? t.GetComponent<Toggle>();
            }
            string why;
            if (go == null) {
                why = "no active object there";
            } else if (!EngineHost.Press(target ?? go.transform, out why)) {
                why = why ?? "nothing clickable there";
            }
            if (why != null) {
                Console.WriteLine("[click] " + path + ": " + why);
                return false;
            }
            Frame();
        }
        return true;
    }

    /// <summary>
    /// The active object at path, as GameObject.Find takes it, where a part may end in [N] (1-based):
    /// the Nth active object of that name, among the children for a part after the first.
    /// </summary>
    static GameObject Find(string path)
    {
        List<Transform> all = EngineHost.SceneRoots.SelectMany(root => root.GetComponentsInChildren<Transform>()).ToList();
        string[] parts = path.TrimStart('/').Split('/');
        int index;
        string name = Part(parts[0], out index);
        foreach (Transform first in all.Where(t => t.name == name).Skip(Math.Max(index - 1, 0)).Take(index > 0 ? 1 : all.Count)) {
            Transform t = first;
            for (int i = 1; i < parts.Length && t != null; i++) {
                string childName = Part(parts[i], out index);
                t = t.Cast<Transform>().Where(c => c.name == childName && c.gameObject.activeSelf).Skip(Math.Max(index - 1, 0)).FirstOrDefault();
            }
            if (t != null) {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>A path part's name, and its index where it ends in [N] (else 0).</summary>
    static string Part(string part, out int index)
    {
        int open = part.LastIndexOf('[');
        if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index) && index > 0) {
            return part.Substring(0, open);
        }
        index = 0;
        return part;
    }

    /// <summary>The active objects below path (the whole scene when null) as an indented tree.</summary>
    public string Show(string path = null)
    {
        StringBuilder sb = new StringBuilder();
        if (path == null) {
            foreach (GameObject root in EngineHost.SceneRoots) {
                Show(root, 0, sb);
            }
        } else {
            GameObject go = Find(path);
            if (go == null) {
                sb.AppendLine("[show] " + path + ": no active object there");
            } else {
                Show(go, 0, sb);
            }
        }
        return sb.ToString();
    }

    static void Show(GameObject go, int depth, StringBuilder sb)
    {
        if (!go.activeSelf) {
            return;
        }
        sb.Append(' ', depth * 2).Append(go.name);
        foreach (Component c in go.GetComponents<Component>()) {
            if (c is Text) {
                sb.Append(" \"").Append(((Text)c).text).Append('"');
            } else if (c is TMP_Text) {
                sb.Append(" \"").Append(((TMP_Text)c).text).Append('"');
            } else if (c is Image && (((Image)c).sprite != null || !White(((Image)c).color))) {
                Image image = (Image)c;
                sb.Append(" <").Append(image.sprite == null ? "" : image.sprite.name);
                if (!White(image.color)) {
                    sb.Append(image.sprite == null ? "#" : " #").Append(Hex(image.color.r)).Append(Hex(image.color.g)).Append(Hex(image.color.b));
                }
                sb.Append('>');
            } else if (c is Button && (!((Button)c).enabled || !((Button)c).interactable)) {
                sb.Append(" [off]");
            } else if (c is Toggle) {
                sb.Append(((Toggle)c).isOn ? " [on]" : " [ ]");
            } else if (c is Slider) {
                sb.Append(" {").Append(((Slider)c).value.ToString("0.##", CultureInfo.InvariantCulture)).Append('}');
            }
        }
        if (go.GetComponent<Collider2D>() != null || go.GetComponent<Rigidbody2D>() != null) {
            Vector3 at = go.transform.position;
            sb.Append(" @").Append((int)Math.Round(at.x)).Append(',').Append((int)Math.Round(at.y));
        }
        sb.Append('\n');
        foreach (Transform child in go.transform) {
            Show(child.gameObject, depth + 1, sb);
        }
    }

    static bool White(Color c)
    {
        return c.r >= 1 && c.g >= 1 && c.b >= 1;
    }

    static string Hex(float channel)
    {
        return ((int)Math.Round(Mathf.Clamp01(channel) * 255)).ToString("X2");
    }
}
