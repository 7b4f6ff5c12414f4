// Stand-in for the Qarth framework's save data: JSON in the persistent data path, saved when dirty.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Qarth
{
    public class DataDirtyRecorder
    {
        public bool isDirty { get; internal set; }
    }

    public class DataDirtyHandler
    {
        protected DataDirtyRecorder m_Recorder;
        public void SetDirtyRecorder(DataDirtyRecorder recorder) => m_Recorder = recorder;
        public void SetDataDirty() { if (m_Recorder != null) m_Recorder.isDirty = true; }
        public void ResetDataDirty() { if (m_Recorder != null) m_Recorder.isDirty = false; }
        internal bool IsDirty => m_Recorder != null && m_Recorder.isDirty;
    }

    public abstract class IDataClass : DataDirtyHandler
    {
        public virtual void InitWithEmptyData() { }
        public virtual void OnDataLoadFinish() { }
    }

    public class DataClassHandler<T> where T : IDataClass, new()
    {
        protected static T m_Data;
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static string FilePath => Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");

        public static T data => m_Data;

        /// <summary>A missing save starts from InitWithEmptyData; every load ends in OnDataLoadFinish.</summary>
        public static void Load()
        {
            if (File.Exists(FilePath)) m_Data = JsonSerializer.Deserialize<T>(File.ReadAllText(FilePath), s_Options);
            else { m_Data = new T(); m_Data.InitWithEmptyData(); }
            m_Data.OnDataLoadFinish();
        }

        public static void Save(bool force = true)
        {
            if (m_Data == null) return;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(m_Data, s_Options));
            m_Data.ResetDataDirty();
        }

        /// <summary>Saves dirty data every few seconds, on focus loss and on quit.</summary>
        public void EnableAutoSave()
        {
            float elapsed = 0;
            Engine.onFrame += dt =>
            {
                if ((elapsed += dt) < 3f) return;
                elapsed = 0;
                if (m_Data != null && m_Data.IsDirty) Save();
            };
            Engine.onFocus += focus => { if (!focus) Save(); };
            Engine.onQuit += () => Save();
        }
    }
}
