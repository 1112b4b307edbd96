/*
 * Shows or hides a red dot image according to a caller-supplied check, rerunning that check
 * whenever either of two given events fires. StartChecker replaces any earlier subscription,
 * records the event IDs, runs the check once and subscribes. OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using System;

namespace SydaTia.Game
{
    public class RedPoint : MonoBehaviour
    {
       /// <summary>
       /// 小红点检查器
       /// </summary>
        public delegate bool RedPointChecker();

        [SerializeField]
        private Image m_RedPoint = null;
        
        int m_EnableEventID = 0;
        int m_DisableEventID = 0;

        private RedPointChecker m_Checker = null;

        /// <summary>
        /// 开始监听
        /// </summary>
        public void StartChecker<T>(T enableEvent, T disableEvent, RedPointChecker checker) where T : IConvertible      
        {             
            // Drops the previous pair of events so a repeated StartChecker does not leave
            // duplicate subscriptions.
            UnRegisterEvent();

            if(m_RedPoint == null)
            {
                // Falls back to an Image on the same object when none is assigned.
                m_RedPoint = GetComponent<Image>();
            }

            // Enum values arrive as IConvertible and are stored as int event IDs.
            m_EnableEventID = enableEvent.ToInt32(null);
            m_DisableEventID = disableEvent.ToInt32(null);

            m_Checker = checker;

            UpdateUI();

            // Both events run the same callback, so the checker alone decides whether the dot
            // shows.
            TSingleton<EventSystem>.S.Register(m_EnableEventID, OnEventCallback);
            TSingleton<EventSystem>.S.Register(m_DisableEventID, OnEventCallback);
        }

        protected void OnDestroy()
        {
            UnRegisterEvent();
        }

        private void UnRegisterEvent()
        {
            // IDs of 0 or below count as never registered and are skipped.
            if (m_EnableEventID > 0)
            {
                TSingleton<EventSystem>.S.UnRegister(m_EnableEventID, OnEventCallback);
            }

            if (m_DisableEventID > 0)
            {
                TSingleton<EventSystem>.S.UnRegister(m_DisableEventID, OnEventCallback);
            }
        }

        private void UpdateUI()
        {
            // With no checker the dot stays hidden.
            if (m_Checker == null)
            {
                m_RedPoint.gameObject.SetActive(false);
                return;
            }

            m_RedPoint.gameObject.SetActive(m_Checker());
        }

        private void OnEventCallback(int key, params object[] args)
        {
            UpdateUI();
        }
    }
}
