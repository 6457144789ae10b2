// Stand-in for Unity's Application, Time, Screen, QualitySettings and ScreenCapture. The host sets
// persistentDataPath (its own folder per run or test); OpenURL prints the address (there is no
// browser); Quit ends the host; a screenshot is a blank PNG (there is no renderer).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        /// <summary>Set by the host; the folder is created when missing.</summary>
        public static string persistentDataPath {
            get { return dataPath; }
            set {
                // Unity's persistentDataPath is read-only and fixed by the platform; here each set
                // also reloads PlayerPrefs.
                dataPath = Path.GetFullPath(value);
                Directory.CreateDirectory(dataPath);
                PlayerPrefs.Reload();
            }
        }

        /// <summary>
        /// Unity reads version and identifier from the player settings as read-only properties;
        /// here they are writable fields with fixed starting values.
        /// </summary>
        public static string version = "1.0";
        public static string identifier = "com.example.clicker";
        public static int targetFrameRate = -1;

        public static void OpenURL(string url)
        {
            Console.WriteLine("[open url] " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>A portrait phone, 1080 x 1920.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static int sleepTimeout { get; set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank (white) PNG of the screen's size, under persistentDataPath when the path is relative.</summary>
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
            string path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            MemoryStream raw = new MemoryStream();
            byte[] row = new byte[1 + w * 3];
            for (int i = 1; i < row.Length; i++) {
                row[i] = 255;
            }
            using (DeflateStream deflate = new DeflateStream(raw, CompressionLevel.Fastest, true)) {
                for (int y = 0; y < h; y++) {
                    deflate.Write(row, 0, row.Length);
                }
            }
            uint adler = Adler32(row, h);
            // The file is written before the call returns, while Unity writes a screenshot only
            // after the current frame has been rendered.
            using (BinaryWriter png = new BinaryWriter(File.Create(path))) {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                MemoryStream header = new MemoryStream();
                WriteBig(header, (uint)w);
                WriteBig(header, (uint)h);
                header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
                Chunk(png, "IHDR", header.ToArray());
                MemoryStream data = new MemoryStream();
                data.Write(new byte[] { 0x78, 0x01 }, 0, 2);
                raw.WriteTo(data);
                WriteBig(data, adler);
                Chunk(png, "IDAT", data.ToArray());
                Chunk(png, "IEND", new byte[0]);
            }
            Console.WriteLine("[screenshot] " + path);
        }

        static uint Adler32(byte[] row, int repeat)
        {
            uint a = 1, b = 0;
            for (int y = 0; y < repeat; y++) {
                foreach (byte v in row) {
                    a = (a + v) % 65521;
                    b = (b + a) % 65521;
                }
            }
            return (b << 16) | a;
        }

        static void WriteBig(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        static void Chunk(BinaryWriter png, string type, byte[] data)
        {
            MemoryStream chunk = new MemoryStream();
            WriteBig(chunk, (uint)data.Length);
            byte[] typeAndData = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) {
                typeAndData[i] = (byte)type[i];
            }
            Array.Copy(data, 0, typeAndData, 4, data.Length);
            chunk.Write(typeAndData, 0, typeAndData.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte v in typeAndData) {
                crc ^= v;
                for (int k = 0; k < 8; k++) {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteBig(chunk, ~crc);
            png.Write(chunk.ToArray());
        }
    }
}
