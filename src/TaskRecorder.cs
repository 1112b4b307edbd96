/*
 * Saved progress for one quest: its id, state, current count, goal and whether it is a main quest.
 * Each task also has a runtime TaskHandler, created from "SydaTia.Game.TaskHandler_" plus the
 * quest's handler string. BindQuestConf with a quest sets up a new task and rolls the goal when
 * the quest gives a range. The overload with no argument recreates the handler for a loaded task
 * from its saved id and isMain. CheckComplete returns progress as a fraction and marks the task
 * completed once current reaches goal.
 */
using System; 
using Ixberex;

namespace SydaTia.Game
{
    public class TaskRecorder : DataDirtyHandler
    {
        public int id;
        public TaskStateEnum state;
        public int current;
        public int goal;
        public bool  isMain;

        /// <summary>
        /// Runtime only; it is recreated by BindQuestConf and not kept in the public saved fields.
        /// </summary>
        private TaskHandler m_Handler;

        public TaskRecorder()
        {
        }

        public TaskHandler GetHandler()
        {
            return m_Handler;
        }

        public float CheckComplete()
        {
            // A task with goal 0 takes this branch whenever current is not negative, so the
            // division below is skipped.
            if (current >= goal)
            {
                state = TaskStateEnum.Completed;
                SetDataDirty();
                return 1;
            }

            // Current 3 of goal 10 returns 0.3.
            return current * 1f / goal;
        }

        public void AddCurrent(int val)
        {
            if (val != 0)
            {
                current += val;
                SetDataDirty();
            }
        }

        public void BindQuestConf()
        {
            // isMain chooses which quest table the saved id is looked up in.
            TDQuest quest = isMain?TDQuestTable.GetMainQuest(id):TDQuestTable.GetRepeatQuest(id);
            m_Handler = GameExtensions.CreateHandler<TaskHandler>("SydaTia.Game.TaskHandler_"+quest.handler);
            // When no handler is created, the task is not registered and GetHandler returns null.
            if (m_Handler != null)
            {
                m_Handler.RegisterHandler(this);
            }
        }

        public void BindQuestConf(TDQuest quest)
        {
            id = quest.id;
            // A tag of 0 or more marks a main quest; a negative tag marks a repeat quest.
            isMain = (quest.tag >= 0);

            // The goal is either a single number such as "8" or a range such as "5-10" split on
            // the dash.
            string[] tempList = quest.questGoal.Split('-');
            if (tempList.Length == 2)
            {
                // The range bounds are passed to RandomHelper.Range, so each new task gets its own
                // goal.
                goal = RandomHelper.Range(int.Parse(tempList[0]), int.Parse(tempList[1]));
            }
            else
            {
                goal = int.Parse(tempList[0]);
            }
            m_Handler = GameExtensions.CreateHandler<TaskHandler>("SydaTia.Game.TaskHandler_" + quest.handler);
            if (m_Handler != null)
            {
                m_Handler.RegisterHandler(this);
            }
            SetDataDirty();
        }
    }
}
