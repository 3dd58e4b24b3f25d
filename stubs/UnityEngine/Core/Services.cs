// Stand-in for UnityEngine's PlayerPrefs, Debug and Resources (engine not available here), plus
// the host's Trace: one line per event, stamped with game time, to stdout and Trace.Lines.
// PlayerPrefs live in memory for the run; Resources loads audio clips from the WAV files copied
// to <output>/Resources, reading their length from the header.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Trace
    {
        public static readonly List<string> Lines = new List<string>();

        /// <summary>Prints "[  12.34] text" (game time) and keeps the line.</summary>
        public static void Write(string text)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "[{0,7:F2}] {1}", Time.time, text);
            Lines.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Trace.Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Trace.Write("warning: " + message);
        public static void LogError(object message) => Trace.Write("error: " + message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        internal static void Clear() => values.Clear();

        private static void Set(string key, object value)
        {
            values[key] = value;
            Trace.Write(string.Format(CultureInfo.InvariantCulture, "PlayerPrefs {0} = {1}", key, value));
        }
    }

    public static class Resources
    {
        /// <summary>An AudioClip from Resources/&lt;path&gt;.wav, or null if there is none.</summary>
        public static T Load<T>(string path) where T : class
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (typeof(T) != typeof(AudioClip) || !File.Exists(file)) return null;
            return new AudioClip(Path.GetFileName(path), WavLength(File.ReadAllBytes(file))) as T;
        }

        /// <summary>Seconds of sound: the data chunk's size over the fmt chunk's byte rate.</summary>
        private static float WavLength(byte[] wav)
        {
            int byteRate = 0, dataSize = 0;
            for (int pos = 12; pos + 8 <= wav.Length; pos += 8 + BitConverter.ToInt32(wav, pos + 4) + (BitConverter.ToInt32(wav, pos + 4) & 1))
            {
                string id = Encoding.ASCII.GetString(wav, pos, 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, pos + 16);
                if (id == "data") dataSize = BitConverter.ToInt32(wav, pos + 4);
            }
            return byteRate > 0 ? (float)dataSize / byteRate : 0;
        }
    }
}
