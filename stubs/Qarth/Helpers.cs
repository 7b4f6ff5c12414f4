// Stand-in for the Qarth framework's helpers: log, random, string parsing and time formatting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Qarth
{
    public static class Log
    {
        static bool Verbose => Environment.GetEnvironmentVariable("GAME_LOG") == "1";
        public static void i(object msg) { if (Verbose) Console.Error.WriteLine("[I] " + msg); }
        public static void w(object msg) { if (Verbose) Console.Error.WriteLine("[W] " + msg); }
        public static void e(object msg) => Console.Error.WriteLine("[E] " + msg);
    }

    public static class RandomHelper
    {
        public static int Range(int min, int max) => UnityEngine.Random.Range(min, max);
        public static float Range(float min, float max) => UnityEngine.Random.Range(min, max);
    }

    public static class Helper
    {
        static IEnumerable<string> Split(string s, string sep) => (s ?? "").Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries);
        public static List<string> String2ListString(string s, string sep) => Split(s, sep).ToList();
        public static List<int> String2ListInt(string s, string sep) => Split(s, sep).Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToList();
        public static List<float> String2ListFloat(string s, string sep) => Split(s, sep).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToList();

        /// <summary>"RRGGBBAA" to a colour.</summary>
        public static Color String2ColorHex(string hex)
        {
            float Part(int i) => i * 2 + 2 <= hex.Length ? Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f : 1f;
            return new Color(Part(0), Part(1), Part(2), Part(3));
        }

        public static Vector3 String2Vector3(string s, char sep)
        {
            var p = s.Split(sep).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(p[0], p[1], p.Length > 2 ? p[2] : 0);
        }
    }

    public static class DateFormatHelper
    {
        /// <summary>The two largest units: "hh:mm" from an hour up, else "mm:ss".</summary>
        public static string FormatMaxUnitTimeOutTwo(long seconds)
        {
            if (seconds < 0) seconds = 0;
            return seconds >= 3600 ? $"{seconds / 3600:D2}:{seconds % 3600 / 60:D2}" : $"{seconds / 60:D2}:{seconds % 60:D2}";
        }
    }
}

namespace Qarth.Util
{
    public interface IUINodeFinder
    {
        Transform FindNode();
    }
}
