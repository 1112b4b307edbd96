/*
 * Bonus entry that binds purchase rows "p1", "p2" and onward to its gem offer slots in order,
 * passing each slot index.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game {
    public class GemsItem : BaseBonusItem {
        [SerializeField] GemsItemPrefeb[] m_Purchases;

        public override void OnInit() {
            for (int i = 0; i < m_Purchases.Length; i++) {
                m_Purchases[i].SetData(TDPurchaseTable.GetData(string.Format("p{0}", i + 1)),i);
            }
        }

        public override void BeforeDestroy() {
          
        }
    }
}
