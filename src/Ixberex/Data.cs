/*
 * Loads and saves one JSON file per data class under Application.persistentDataPath, named after
 * the type. DataClassHandler<T>.data loads on first access, reading the file if it exists.
 * Otherwise it makes a new instance filled by InitWithEmptyData, and OnDataLoadFinish runs in both
 * cases. Dirty marking writes through a DataDirtyRecorder, which must be set with SetDirtyRecorder
 * before SetDataDirty or ResetDataDirty is called.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Ixberex
{
    public class DataDirtyRecorder
    {
        public bool isDirty { get; set; }
    }

    public class DataDirtyHandler
    {
        private DataDirtyRecorder m_Recorder;

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        public void SetDataDirty()
        {
            m_Recorder.isDirty = true;
        }

        public void ResetDataDirty()
        {
            m_Recorder.isDirty = false;
        }
    }

    public class IDataClass : DataDirtyHandler
    {
        public virtual void InitWithEmptyData()
        {
        }

        public virtual void OnDataLoadFinish()
        {
        }
    }

    public static class DataClassHandler<T> where T : IDataClass, new()
    {
        private static T m_Data;

        public static T data
        {
            get
            {
                if (m_Data == null)
                {
                    if (File.Exists(GetPath()))
                    {
                        // Json.NET fills the instance from the file, and InitWithEmptyData is not
                        // called on this path.
                        m_Data = JsonConvert.DeserializeObject<T>(File.ReadAllText(GetPath()));
                    }
                    else
                    {
                        m_Data = new T();
                        m_Data.InitWithEmptyData();
                    }
                    m_Data.OnDataLoadFinish();
                }
                return m_Data;
            }
        }

        public static void Save()
        {
            // Creates the folder if it is missing, so the first save can succeed.
            Directory.CreateDirectory(Application.persistentDataPath);
            // This goes through data, so saving before any read first loads or creates the
            // instance. For GameData the file is GameData.json.
            File.WriteAllText(GetPath(), JsonConvert.SerializeObject(data));
            data.ResetDataDirty();
        }

        private static string GetPath()
        {
            return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");
        }
    }
}
