// Stand-in for Unity's Input and PlayerPrefs. Input holds what the host's commands set for one
// frame (a mouse press at a point, a key); PlayerPrefs are kept in a file under
// Application.persistentDataPath, so a restart keeps them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Escape, Space, Return, Backspace,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static bool mouseDown;
        static KeyCode keyDown = KeyCode.None;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>The host's presses are mouse presses: no touches.</summary>
        public static int touchCount { get { return 0; } }

        public static Touch[] touches { get { return new Touch[0]; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is ever down here; Unity also reports buttons 1 and 2.
            return button == 0 && mouseDown;
        }

        /// <summary>By key name, as Unity's "t" for KeyCode.T.</summary>
        public static bool GetKey(string name)
        {
            // True only in the frame of the press, and false for unknown names; Unity's GetKey
            // stays true while the key is held and throws on an unknown name.
            return keyDown != KeyCode.None && string.Equals(keyDown.ToString(), name, StringComparison.OrdinalIgnoreCase);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == keyDown;
        }

        internal static void Press(Vector3 position)
        {
            mousePosition = position;
            mouseDown = true;
        }

        internal static void PressKey(KeyCode key)
        {
            keyDown = key;
        }

        internal static void EndFrame()
        {
            mouseDown = false;
            keyDown = KeyCode.None;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        internal static void Reload()
        {
            ints.Clear();
            if (File.Exists(FilePath)) {
                foreach (string line in File.ReadAllLines(FilePath)) {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0) {
                        ints[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                    }
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            // Each SetInt writes the file at once; Unity keeps changes in memory until Save or
            // quit.
            Save();
        }

        public static bool HasKey(string key)
        {
            return ints.ContainsKey(key);
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in ints) {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}
