/*
 * Equipment box group whose claim costs gems. The price falls as the box's unlock timer runs down,
 * and the button is enabled only while the player can pay. A repeating timer refreshes the
 * countdown and price texts; it starts on open and is cancelled on close. A paid claim rolls
 * equipment pieces for the box rarity, opens the reward panel and removes the box.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MotivationEquipGroup : MotivationBoxBase
    {
        /// <summary>
        /// Allocated on the first open and reused for later opens.
        /// </summary>
        private ResLoader m_Loader = null;
        public Image imgIcon;
        int m_Rare;
        int m_Timer = -1;

		public override void OnOpen(BoxDataRecorder data, GameObject obj)
        {
            if (m_Loader == null)
                m_Loader = ResLoader.Allocate("EquipBox");
            // The stored amount is a zero-based tier: "0" gives rarity 1, name key "Box_Name_1"
            // and sprite "icon-boxes-box0-big". This must come before base.OnOpen, because its
            // SetInfo reads m_Rare.
            m_Rare = int.Parse(data.amount) + 1;
            txtType.text = TDLanguageTable.Get("Box_Name_" + m_Rare);
            imgIcon.sprite = m_Loader.FindSprite("BonusSpritesData", string.Format("icon-boxes-box{0}-big", (m_Rare - 1)));
            base.OnOpen(data, obj);

            // Cancels an earlier timer first so a reopen does not leave two timers ticking.
            if(m_Timer > 0)
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnTimerTick, 1.0f, -1);
        }

        public override void OnClose()
        {
            base.OnClose();
            if (m_Timer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
                m_Timer = -1;
            }
        }

        private void OnTimerTick(int count)
        {
            // The countdown line is blank once no unlock time is left.
            txtVal.text = GetCurrentTime() > 0? "Free LeftTime:\n" + DateFormatHelper.FormatRemainTime(GetCurrentTime()): string.Empty;
            m_TxtBtn.text = GetCurrentGem() > 0 ? string.Format(TDLanguageTable.Get("Main_Des_03"), GetCurrentGem()) : TDLanguageTable.Get("Collect_1");
        }

        protected override void SetInfo()
        {
            TDEquipBox box = TDEquipBoxTable.GetData(m_Rare);
            if (box != null)
            {
                txtName.text = string.Format(TDLanguageTable.Get("Box_Num"), box.boxNum);
            }

            OnTimerTick(0);
        }

        long GetCurrentTime()
        {
            long leftTime = 0;
            // leftTime holds an end time in milliseconds. The result is whole seconds left, never
            // below 0; an end 90,500 ms after now gives 90.
            if (m_Data != null && !string.IsNullOrEmpty(m_Data.leftTime))
            {
                leftTime = long.Parse(m_Data.leftTime);
                leftTime = (leftTime - GameExtensions.CurrentTimeMillis())/1000;
                if (leftTime < 0)
                    leftTime = 0;
            }
            return leftTime;
        }

        int GetCurrentGem()
        {
            TDEquipBox box = TDEquipBoxTable.GetData(m_Rare);
            if (box != null)
            {
                // The price drops by one gem per elapsed minute, down to 0. With unlockDiamond 30,
                // unlockTime 3600 and 3000 s left: 30 - (600 / 60) = 20.
                return Mathf.Max(0, box.unlockDiamond - (int)((box.unlockTime - GetCurrentTime()) / 60f));
            }
            return 0;
        }

        void Update()
        {
            // Checked every frame, since both the gem count and the falling price change over
            // time.
            btnClaim.interactable = DataClassHandler<GameData>.data.GetGems() >= GetCurrentGem();
        }

        protected override void OnClaim()
        {
            // AddGems with a negative amount takes the payment; when it returns false, nothing is
            // granted or removed.
            if (PlayerInfoMgr.AddGems(-GetCurrentGem()))
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", "EquipBox");

                List<TDEquipment> rewords = DataClassHandler<GameData>.data.equipData.GenRewardPiece(m_Rare);
                if (rewords.Count > 0)
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.EquipBoxPanel, rewords);
                }

                base.OnClaim();
            }
        }
    }
}
