/*
 * Saved task list plus a progress counter. GetCurrentTaskList creates the list when it is missing.
 * On its first call for each instance, it also gives every loaded TaskRecorder the dirty recorder
 * and rebinds its quest config and handler. AddTask and RemoveTask go through it, so loaded tasks
 * are bound before the list changes. RemoveTask unregisters the task's handler before removing the
 * task.
 */
using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class TaskData : DataDirtyHandler
    {
        public List<TaskRecorder> lstTasks;
        public int taskProcess;


        /// <summary>
        /// Not public, so each new instance binds its loaded tasks again on first access.
        /// </summary>
        private bool m_Init;

        public TaskData()
        {
        }

        public void AddGameProcess()
        {
            taskProcess++;
            SetDataDirty();
        }

        public List<TaskRecorder> GetCurrentTaskList()
        {
            if (lstTasks == null)
            {
                lstTasks = new List<TaskRecorder>();
            }

            if (!m_Init)
            {
                lstTasks.ForEach((p) => { 
                    p.SetDirtyRecorder(m_Recorder);
                    p.BindQuestConf();
                });
                m_Init = true;
            }

            return lstTasks;
        }

        public void AddTask(TDQuest conf)
        {
            TaskRecorder temp = new TaskRecorder();
            // The recorder is attached before BindQuestConf, whose SetDataDirty call then reaches
            // the save.
            temp.SetDirtyRecorder(m_Recorder);
            temp.state = TaskStateEnum.UnComplete;
            temp.BindQuestConf(conf);
            GetCurrentTaskList().Add(temp);
            SetDataDirty();
        }

        public void RemoveTask(TaskRecorder data)
        {
            // The handler is unregistered even when the task is not in the list.
            data.GetHandler().UnRegisterHandler();

            if (GetCurrentTaskList().Contains(data))
            {
                GetCurrentTaskList().Remove(data);
                SetDataDirty();
            }
        }

        public bool CheckOwnTaskId(int id)
        {
            bool exist = false;
            // Linear search; the result is true when any task has the id.
            for(int i = 0; i < GetCurrentTaskList().Count; i++)
            {
                if(GetCurrentTaskList()[i].id == id)
                {
                    exist = true;
                    break;
                }
            }
            return exist;
        }
    }
}
