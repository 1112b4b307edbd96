/*
 * Shows one task's title, description, reward and progress bar, and lets the player claim the task
 * once it is complete. OnOpen keeps the TaskRecorder and registers for OnTaskEventTrigger so
 * progress refreshes as task events fire. It also hooks the claim button, and OnClose undoes both
 * while the group is active.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MotivationTaskGroup : MonoBehaviour
    {
        public Text txtType;
        public Text txtName;
        public Text txtDesc;
        public Text txtClaim;
        public Slider sldExp;
        public Text txtExp;
        public Text txtReward;
        public Button btnClaim;

        private Text m_TxtBtn;

        private TaskRecorder m_Holder = null;

        void Awake()
        {
            m_TxtBtn = btnClaim.GetComponentInChildren<Text>();
        }

        public void OnOpen(TaskRecorder tr)
        {
            txtType.text = TDLanguageTable.Get("Task_Title");
            m_Holder = tr;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnTaskEventTrigger, OnTaskEventTrigger);
			btnClaim.onClick.AddListener(OnTaskClaim);
            SetTaskInfo();

            m_TxtBtn.text = TDLanguageTable.Get("Collect_1");
        }

        public void OnClose()
        {
            if (gameObject.activeSelf)
            {
                btnClaim.onClick.RemoveListener(OnTaskClaim);
                TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnTaskEventTrigger, OnTaskEventTrigger);
                m_Holder = null;
            }
        }

		void OnTaskEventTrigger(int key, params object[] param)
        {
            if (m_Holder != null)
            {
                txtExp.text =  string.Format("{0}/{1}", m_Holder.current, m_Holder.goal);
                // CheckComplete gives the fill fraction. The button is enabled only at 1 or more,
                // so a fraction of 0.5 leaves it disabled.
                sldExp.value = m_Holder.CheckComplete();

                btnClaim.interactable = sldExp.value >= 1;
            }
        }

        void SetTaskInfo()
        {
            // Needs m_Holder to be set, so it is called only from OnOpen after the record is
            // stored.
            TDQuest quest = TDQuestTable.GetData(m_Holder.id);
            txtName.text = TDLanguageTable.Get(quest.title);
            txtClaim.text = TDLanguageTable.Get(quest.desc);
            txtReward.text = string.Format("Reward {0}", quest.rewardValue);
            // Fills the progress once without waiting for an event.
            OnTaskEventTrigger(0);
        }

        public void OnTaskClaim()
        {
            if (m_Holder != null)
            {
                // The payout is left to TaskMgr, which receives the same record.
                TSingleton<TaskMgr>.S.CheckTaskReward(m_Holder);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("FinishTask", m_Holder.id.ToString());
                // The claimed task is let go, so a second tap pays nothing.
                m_Holder = null;
            }
        }
    }
}
