using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SydaTia.Game
{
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

        private static List<TDEnermy> dataList => m_DataList ??= JsonConvert.DeserializeObject<List<TDEnermy>>(Resources.Load<TextAsset>("Config/enermy").text);

        public static TDEnermy GetData(int id)
        {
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

        private static List<TDTowerConfig> dataList => m_DataList ??= JsonConvert.DeserializeObject<List<TDTowerConfig>>(Resources.Load<TextAsset>("Config/tower").text);

        public static int count => dataList.Count;

        public static TDTowerConfig GetData(int index)
        {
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

        public static List<TDUpgradeItem> dataList => m_DataList ??= JsonConvert.DeserializeObject<List<TDUpgradeItem>>(Resources.Load<TextAsset>("Config/upgrade").text);

        public static TDUpgradeItem GetData(int id)
        {
            return dataList.Find(row => row.id == id);
        }
    }
}
