using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// One dirty flag shared by every part of a save.
    /// </summary>
    public class DataDirtyRecorder
    {
        private bool m_IsDirty;

        public bool isDirty { get { return m_IsDirty; } }

        public void SetDirty()
        {
            m_IsDirty = true;
        }

        public void Reset()
        {
            m_IsDirty = false;
        }
    }

    /// <summary>
    /// A part of a save: its changes mark the recorder it is attached to.
    /// </summary>
    public class DataDirtyHandler
    {
        protected DataDirtyRecorder m_Recorder;

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        public void SetDataDirty()
        {
            if (m_Recorder != null)
            {
                m_Recorder.SetDirty();
            }
        }

        public bool GetIsDataDirty()
        {
            return m_Recorder != null && m_Recorder.isDirty;
        }

        public void ResetDataDirty()
        {
            if (m_Recorder != null)
            {
                m_Recorder.Reset();
            }
        }
    }

    /// <summary>
    /// The root object of a save.
    /// </summary>
    public abstract class IDataClass : DataDirtyHandler
    {
        /// <summary>
        /// Fills a new save with its starting values.
        /// </summary>
        public virtual void InitWithEmptyData()
        {
        }

        /// <summary>
        /// Runs after the save is loaded or made.
        /// </summary>
        public virtual void OnDataLoadFinish()
        {
        }
    }

    /// <summary>
    /// Keeps one save as JSON in the persistent data folder: Load reads it (or makes a new one),
    /// Save writes it when it changed, and auto-save writes it on a timer and when the app is
    /// paused or loses focus.
    /// </summary>
    public class DataClassHandler<T> where T : IDataClass, new()
    {
        private const float AUTO_SAVE_INTERVAL = 60;

        protected static T m_Data;

        public static T data
        {
            get { return m_Data; }
        }

        static DataClassHandler()
        {
            JsonMapper.RegisterExporter<EInt>((v, w) => w.Write((int)v));
            JsonMapper.RegisterImporter<int, EInt>(v => v);
            JsonMapper.RegisterImporter<int, double>(v => v);
            JsonMapper.RegisterImporter<long, double>(v => v);
        }

        private static string SavePath
        {
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        public static void Load()
        {
            m_Data = null;
            if (File.Exists(SavePath))
            {
                try
                {
                    m_Data = JsonMapper.ToObject<T>(File.ReadAllText(SavePath));
                }
                catch (Exception e)
                {
                    Log.e("Save could not be read: " + SavePath);
                    Log.e(e);
                }
            }
            if (m_Data == null)
            {
                m_Data = new T();
                m_Data.InitWithEmptyData();
                m_Data.SetDataDirty();
            }
            m_Data.OnDataLoadFinish();
        }

        public static void Save(bool force = false)
        {
            if (m_Data == null || !(force || m_Data.GetIsDataDirty()))
            {
                return;
            }
            File.WriteAllText(SavePath, JsonMapper.ToJson(m_Data));
            m_Data.ResetDataDirty();
        }

        public void EnableAutoSave()
        {
            TMonoSingleton<Timer>.S.Post2Really(count => Save(), AUTO_SAVE_INTERVAL, -1);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationPauseChange, OnAppStateChange);
            TSingleton<EventSystem>.S.Register(EngineEventID.OnApplicationFocusChange, OnAppStateChange);
        }

        private void OnAppStateChange(int key, params object[] param)
        {
            bool state = (bool)param[0];
            // Paused (true) or focus lost (false) are the moments the app may be killed.
            if (key == (int)EngineEventID.OnApplicationPauseChange ? state : !state)
            {
                Save();
            }
        }
    }
}
