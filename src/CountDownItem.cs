/*
 * Shows the time left until the next local midnight, recomputed on open and every frame.
 */
using System;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game {
    public class CountDownItem : BaseBonusItem {

        [SerializeField] Text m_CountText;

        public override void OnInit() {
        }

        public override void OnOpen() {
            UpdateUI();
        }

        public override void OnClose() {
        }

        public override void BeforeDestroy() {
        }

        void UpdateUI() {

            DateTime tomorrow = DateTime.Today.AddDays(1);
            DateTime now = DateTime.Now;
            // At 23:00 local time the difference is 3600 seconds, and the cast passes it on as a
            // whole number.
            m_CountText.text = DateFormatHelper.FormatRemainTime((long)(tomorrow - now).TotalSeconds);
        }

        void Update() {
            UpdateUI();
        }
    }
}
