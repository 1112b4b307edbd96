/*
 * Shows the spin bonus rank and a countdown, refreshed on each timer tick, to the bonus end time
 * kept in game data. OnOpen restarts the repeating timer so only one runs. OnClose cancels it
 * while the group is active.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MotivationSpinGroup : MonoBehaviour
    {
        public Text txtName;
        public Text txtVal;
        public Button btnClaim;
        protected Text m_TxtBtn;
        int m_Timer = -1;

        void Awake()
        {
            m_TxtBtn = btnClaim.GetComponentInChildren<Text>();
        }

        public void OnOpen(int rank)
        {
            btnClaim.interactable = true;

            if (m_Timer > 0)
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
            m_Timer = TMonoSingleton< Timer>.S.Post2Scale(OnTimerTick, 1.0f, -1);
            // SetInfo runs after the timer starts and fills the countdown right away instead of
            // waiting for the first tick.
            SetInfo(rank);
        }

        public void OnClose()
        {
            if (gameObject.activeSelf)
            {
                if (m_Timer > 0)
                {
                    TMonoSingleton<Timer>.S.Cancel(m_Timer);
                    m_Timer = -1;
                }
            }
        }

        protected void SetInfo(int rank)
        {
            txtName.text = string.Format(TDLanguageTable.Get("Spin_Buff_xx"), rank);
            OnTimerTick(0);
            m_TxtBtn.text = "OK";
        }

        void OnTimerTick(int count)
        {
            txtVal.text = "LeftTime:\n" + DateFormatHelper.FormatRemainTime(GetCurrentTime());
        }

        long GetCurrentTime()
        {
            long leftTime = 0;
            if (!string.IsNullOrEmpty(DataClassHandler<GameData>.data.spinBonusEndTimeString))
            {
                // The stored value is an end time in milliseconds. The result is whole seconds
                // left, floored at 0; an end 65,000 ms after now gives 65. With no stored value
                // the result stays 0.
                leftTime = long.Parse(DataClassHandler<GameData>.data.spinBonusEndTimeString);
                leftTime = (leftTime - GameExtensions.CurrentTimeMillis()) / 1000;
                if (leftTime < 0)
                    leftTime = 0;
            }
            return leftTime;
        }
    }
}
