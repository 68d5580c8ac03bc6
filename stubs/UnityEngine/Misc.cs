// Stand-in for Unity's small engine services: Time, Debug, Screen, Application, PlayerPrefs, attributes and enums.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public enum Space
    {
        World,
        Self
    }

    public enum KeyCode
    {
        Escape = 27
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Application
    {
        /// <summary>
        /// A settable field with a fixed relative path, unlike Unity, where persistentDataPath is a
        /// read-only property.
        /// </summary>
        public static string persistentDataPath = "./PersistentData";
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> m_Values = new Dictionary<string, int>();
        private static string m_LoadedPath = "";

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, int> Values
        {
            get
            {
                if (m_LoadedPath != FilePath)
                {
                    m_LoadedPath = FilePath;
                    m_Values = File.Exists(m_LoadedPath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(m_LoadedPath))
                        : new Dictionary<string, int>();
                }
                return m_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every SetInt writes the file at once, unlike Unity, whose PlayerPrefs keeps changes
            // in memory until Save is called or the app quits normally.
            Save();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }
}
