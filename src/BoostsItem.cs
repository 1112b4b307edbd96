/*
 * Bonus entry for the boost buttons: OnInit wires each button and gives it its slot index, and
 * BeforeDestroy removes their listeners.
 */
using UnityEngine;
namespace SydaTia.Game {
    public class BoostsItem : BaseBonusItem {
        [SerializeField] BoostItemPrefeb[] m_Items;
        public override void OnInit() {
            for (int i = 0; i < m_Items.Length; i++) {
                m_Items[i].Init();
                m_Items[i].SetData(i);
            }
        }

        public override void BeforeDestroy() {
            for (int i = 0; i < m_Items.Length; i++) {
                m_Items[i].Destroy();
            }
        }
    }
}
