using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A part of the app that hosts itself on the app manager's object; OnComAwake runs when it is
    /// attached.
    /// </summary>
    public abstract class AbstractModule : MonoBehaviour
    {
        private void Awake()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }

    /// <summary>
    /// App start-up: third-party settings, app environment, every module of the app's assembly,
    /// then the game. Engine pause and focus changes go out as EngineEventID events.
    /// </summary>
    public abstract class AbstractApplicationMgr<T> : TMonoSingleton<T> where T : TMonoSingleton<T>
    {
        private bool m_IsStarted;

        public override void OnSingletonInit()
        {
            if (m_IsStarted)
            {
                return;
            }
            m_IsStarted = true;

            InitThirdLibConfig();
            InitAppEnvironment();
            InitModules();
            StartGame();
        }

        private void InitModules()
        {
            foreach (Type type in typeof(T).Assembly.GetTypes())
            {
                if (type.IsSubclassOf(typeof(AbstractModule)) && !type.IsAbstract && GetComponent(type) == null)
                {
                    gameObject.AddComponent(type);
                }
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, pauseStatus);
        }

        private void OnApplicationFocus(bool focusStatus)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationFocusChange, focusStatus);
        }

        protected virtual void InitThirdLibConfig()
        {
        }

        protected virtual void InitAppEnvironment()
        {
        }

        protected virtual void StartGame()
        {
        }
    }
}
