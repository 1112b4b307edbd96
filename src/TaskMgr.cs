/*
 * Keeps the active task list topped up and pays out finished tasks. Init and each reward call
 * CheckAddTask, which adds the main quest for the current progress step or, when none exists, a
 * random repeat quest, as long as the list is below the configured maximum. Rewarding a quest with
 * a non-negative tag advances that progress step before the refill.
 */
using Ixberex;
using System;
using UnityEngine;

namespace SydaTia.Game
{
	public class TaskMgr : TSingleton<TaskMgr>
	{
        #region field variable
        private TaskData m_Data;
        #endregion

        #region mgr method
        public void Init()
        {
            m_Data = DataClassHandler<GameData>.data.taskData;
            CheckAddTask();
        }

        //检查是否需要添加随机任务，添加逻辑：无主线任务
        private void CheckAddTask()
        {
            // A count above MAX - 1 means the list is full: with a maximum of 3, three tasks
            // return early, while two let one more in.
            if (DataClassHandler<GameData>.data.taskData.GetCurrentTaskList().Count >  TDConstTable.QueryInt(ConstType.MAX_TASK_NUM)-1)
            {
                return;
            }

            var data = TDQuestTable.GetMainQuest(DataClassHandler<GameData>.data.taskData.taskProcess);
            if (data != null)
            {
                m_Data.AddTask(data);
            }
            else
            {
                AddRandomRepeatTask();
            }
        }

        private void LoadTask()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnTaskAdd);
        }

        public void CheckTaskReward(TaskRecorder data)
        {
            var conf = TDQuestTable.GetData(data.id);
            if (conf != null)
            {
                GetReward(conf);
                data.state = TaskStateEnum.Rewarded;
                m_Data.RemoveTask(data);
                // Advancing the process before CheckAddTask makes the refill look up the next main
                // quest.
                if(conf.tag >= 0)
                {
                    DataClassHandler<GameData>.data.taskData.AddGameProcess();
                }

                CheckAddTask();
                LoadTask();
            }
        }

        private void GetReward(TDQuest quest)
        {
            // Reward types and values are parallel lists; only type 1, gems, is paid, and other
            // types are skipped.
            var types = quest.rewardType.String2ListInt();
            var values = quest.rewardValue.String2ListString();
            for (int i = 0;i < types.Count; i++)
            {
                var type = types[i];
                switch (type)
                {
                    case 1:
                        PlayerInfoMgr.AddGems(int.Parse(values[i]));
                        break;
                }
            }
        }

        private void AddRandomRepeatTask()
        {
            var index = RandomHelper.Range(0, TDQuestTable.RepeatQuestDict.Count);
            var data = TDQuestTable.GetRepeatQuest(index);
            if (data != null )
            {
                m_Data.AddTask(data);
            } 
        }
        #endregion

    }
}
