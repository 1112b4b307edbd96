/*
 * Builds the player's boat entity. The constructor loads the model for the given level, creates a
 * Staff at level 1 and places it. The Staff's placement comes from the carrier table row for the
 * current core level plus one. That row's carrierPos string holds x, y, z and a fourth value,
 * which are passed to Staff.SetPos. LevelUp plays the model's level-up animation and a jelly scale
 * effect, then places the Staff again.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class Boat : EntityBase
    {
        private bool m_Loaded;
        private int m_Level;
        private BoatModel m_Model;
        private Staff m_Staff;
        private ResLoader m_Loader;

        public bool isLoaded
        {
            get
            {
                return m_Loaded;
            }
        }

        public Boat(ResLoader loader, int level)
        {
            m_Loader = loader;
            m_Loaded = false;
            m_Level = level;
            m_Model = this.AddComponent<BoatModel>(new BoatModel(loader));
           
            LoadRes();
            // The Staff must exist before SetStaffPos runs, since it writes to m_Staff.
            LoadStaff();
            
            SetStaffPos();
        }

        public BoatModel modelCtrl
        {
            get
            {
                return m_Model;
            }
        }   

        private void LoadRes()
        {
            m_Model.LoadModelObject(m_Level);
            m_Loaded = true;
        }

        private void LoadStaff()
        {
            m_Staff = new Staff(m_Loader, 1);
        }

        public Staff GetStaff()
        {
            return m_Staff;
        }

        public void LevelUp()
        {
            m_Model.modelAnim.LevelUp();
            // The jelly effect scales the model transform to 1.1 over 0.4 seconds, once.
            Anim.PlayJellyEffect(m_Model.TrsModel, 1.1f, 0.4f, 1);
            SetStaffPos();
        }

        private void SetStaffPos()
        {
            // The row is keyed by core level plus one, so core level 2 reads carrier row 3. A
            // missing row leaves the Staff where it is.
            TDCarrier carrier = TDCarrierTable.GetData((int)DataClassHandler<GameData>.data.coreData.coreLvl + 1);
            if (carrier != null)
            {
                // carrierPos needs at least four comma-separated numbers; "1,2,3,0.5" places the
                // Staff at (1, 2, 3) and passes 0.5.
                System.Collections.Generic.List<float> temp = Helper.String2ListFloat(carrier.carrierPos, ",");
                Vector3 v3 = new Vector3(temp[0], temp[1], temp[2]);
                m_Staff.SetPos(v3, temp[3]);

            }
        }
    }
}
