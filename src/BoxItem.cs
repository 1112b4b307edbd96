/*
 * Bonus entry for equipment boxes. Slot i is bound to box table id i + 2, so the first slot shows
 * box 2. Listeners are removed on destroy.
 */
using UnityEngine;

namespace SydaTia.Game {
    public class BoxItem : BaseBonusItem {
        [SerializeField] BoxItemPrefeb[] m_Boxes;

        public override void OnInit() {
            for (int i = 0; i < m_Boxes.Length; i++) {
                m_Boxes[i].Init();
                m_Boxes[i].SetData(TDEquipBoxTable.GetData(i + 2));
            }
        }

        public override void BeforeDestroy() {
            for (int i = 0; i < m_Boxes.Length; i++) {
                m_Boxes[i].Destroy();
            }
        }
    }
}
