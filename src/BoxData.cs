/*
 * Holds a change-tracked list of boxes, each with a type, an optional remaining time and an amount
 * kept as text. Adding or removing a box marks the owner dirty, and every record is given the
 * owner's dirty recorder so that its own changes are reported too.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class BoxData : DataDirtyHandler
    {
        private bool m_Init;
        public List<BoxDataRecorder> lstBoxes;
        
        public BoxDataRecorder AddBox(BoxTypeEnum type,BigInteger amount, string time = null)
        {
            BoxDataRecorder nb = new BoxDataRecorder();
            nb.SetDirtyRecorder(m_Recorder);
            nb.type = (int)type;
            nb.leftTime = time;
            // The BigInteger amount is stored as its string form.
            nb.amount = amount.ToString();
            nb.SetDataDirty();
            GetBoxes().Add(nb);
            SetDataDirty();
            return nb;
        }

        public void RemoveBox(BoxDataRecorder data)
        {
            // Removing a box that is not in the list does nothing and leaves the dirty state
            // unchanged.
            if (GetBoxes().Contains(data))
            {
                GetBoxes().Remove(data);
                SetDataDirty();
            }
        }
        

        /// <summary>
        /// Creates the list if it is missing. On the first call for each instance, it attaches the
        /// recorder to records that are already present, so changes to them are tracked.
        /// </summary>
        public List<BoxDataRecorder> GetBoxes()
        {
            if (lstBoxes == null)
            {
                lstBoxes = new List<BoxDataRecorder>();
            }
            if (!m_Init)
            {
                lstBoxes.ForEach((p) => {
                    p.SetDirtyRecorder(m_Recorder);
                });
                m_Init = true;
            }
            return lstBoxes;
        }
    }

    public class BoxDataRecorder : DataDirtyHandler
    {
        public int type;
        public string leftTime;
        public string amount;
    }
}
