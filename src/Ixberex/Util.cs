/*
 * Routes warnings and errors to the Unity console, turns config text into float and bool values,
 * and forwards random ranges to Unity's Random; no state is shared between calls.
 */
using System;
using System.Globalization;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Ixberex
{
    public static class Log
    {
        public static void w(string msg)
        {
            Debug.LogWarning(msg);
        }

        public static void e(string msg)
        {
            Debug.LogError(msg);
        }

        public static void e(Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }

    public static class Helper
    {
        public static float String2Float(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only "1" or "true" in any letter case give true; null, "0", "yes" and all other text
        /// give false.
        /// </summary>
        public static bool String2Bool(string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class RandomHelper
    {
        public static int Range(int min, int max)
        {
            // Unity's int overload excludes max, so Range(0, 3) yields 0, 1 or 2.
            return Random.Range(min, max);
        }

        public static float Range(float min, float max)
        {
            return Random.Range(min, max);
        }
    }
}
