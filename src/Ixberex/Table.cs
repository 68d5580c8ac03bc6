/*
 * Reads string constants from the Config/const JSON resource, loaded once on the first query. Keys
 * match by their ToString text, and a missing key returns defaultValue.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Ixberex
{
    public static class TDConstTable
    {
        private static Dictionary<string, string> m_Data;

        public static string QueryString<T>(T key, string defaultValue)
        {
            if (m_Data == null)
            {
                m_Data = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Config/const").text);
            }
            return m_Data.TryGetValue(key.ToString(), out string value) ? value : defaultValue;
        }
    }
}
