/*
 * Loads JSON config tables from Resources under Config/ into lists of plain row classes. Each
 * table caches its list in a static field on first access, and rows are then looked up by id or by
 * index. The tables share nothing but the TDTable loader, and nothing here reloads a list once it
 * is cached.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SydaTia.Game
{
    public static class TDTable
    {
        public static List<T> Load<T>(string file)
        {
            // Resources.Load gives null for a missing asset, so reading .text then throws
            // NullReferenceException.
            return JsonConvert.DeserializeObject<List<T>>(Resources.Load<TextAsset>("Config/" + file).text);
        }
    }

    public class TDEnermy
    {
        public int id;
        public float size;
        public float moveTime;
        public int hit;
        public int fullHit;
        public int spawningHit;
    }

    public class TDEnermyTable
    {
        private static List<TDEnermy> m_DataList;

        private static List<TDEnermy> dataList => m_DataList ??= TDTable.Load<TDEnermy>("enermy");

        public static TDEnermy GetData(int id)
        {
            // Find gives null for an unknown id, and the first matching row when ids repeat.
            return dataList.Find(row => row.id == id);
        }
    }

    public class TDTowerConfig
    {
        public int mileStone;
        public float damageFactor;
        public double lastOfIntervalDamValue;
        public float speedFactor;
        public double lastOfIntervalSpeedValue;
    }

    public class TDTowerConfigTable
    {
        private static List<TDTowerConfig> m_DataList;

        private static List<TDTowerConfig> dataList => m_DataList ??= TDTable.Load<TDTowerConfig>("tower");

        public static int count => dataList.Count;

        public static TDTowerConfig GetData(int index)
        {
            // The index is zero-based and has no check of its own; outside 0 to count - 1 the list
            // throws ArgumentOutOfRangeException.
            return dataList[index];
        }
    }

    public class TDUpgradeItem
    {
        public int id;
        public string key;
        public string belong;
        public string handler;
        public string buttonUpdater;
        public string initPrice;
    }

    public class TDUpgradeItemTable
    {
        private static List<TDUpgradeItem> m_DataList;

        public static List<TDUpgradeItem> dataList => m_DataList ??= TDTable.Load<TDUpgradeItem>("upgrade");

        public static TDUpgradeItem GetData(int id)
        {
            return dataList.Find(row => row.id == id);
        }
    }
}
