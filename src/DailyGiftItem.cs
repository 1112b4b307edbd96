/*
 * Daily gift button that unlocks 24 hours after the last claim. A repeating timer refreshes the
 * countdown text, button state and box sprite. Claiming stores the timestamp, sends a gem-fly
 * event and logs the claim.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game {
    public class DailyGiftItem : BaseBonusItem {
        [SerializeField] Button m_DailyButton;
        [SerializeField] Text m_LastTimeText;
        [SerializeField] Image m_BoxImage;

        ResLoader m_Loader;
        int m_Timer = -1;
        public override void OnInit() {
            m_DailyButton.onClick.AddListener(OnClickDaily);
            // The id is kept so BeforeDestroy can cancel this timer. It stays -1 until OnInit
            // runs.
            m_Timer = TMonoSingleton<Timer>.S.Post2Really(TimeUpdate, 1f, -1);

            m_Loader = ResLoader.Allocate("DailyGift");
        }

        public override void BeforeDestroy() {
            m_DailyButton.onClick.RemoveAllListeners();
            TMonoSingleton<Timer>.S.Cancel(m_Timer);
        }

        void OnClickDaily() {
            // Disabled at once so the button cannot be tapped again before the next tick
            // recomputes its state.
            m_DailyButton.interactable = false;
            GameData.data.SetLastGiftTime(GameExtensions.GetTimeStamp());
            Vector3 pos = m_BoxImage.transform.position;
            // The box position goes out packed as "x|y|z", together with a random value from
            // RandomHelper.Range(6, 9).
            EventSystem.S.Send(EventID.OnGemFly, string.Format("{0}|{1}|{2}", pos.x, pos.y, pos.z), RandomHelper.Range(6, 9),true);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEventWithDate("ClickBonus", "DailyGift");
            m_BoxImage.sprite = m_Loader.FindSprite("BonusSpritesData", "icon-daily gift-box");
        }

        void UpdateTime() {
            long curTimer = long.Parse(GameExtensions.GetTimeStamp());
            // Timestamps are in milliseconds, and 86,400,000 ms is one day. Dividing by 1000 gives
            // seconds: a claim 3,600,000 ms ago leaves 82,800 s.
            long endTimer = long.Parse(GameData.data.lastDailyGiftTimeString) + (24 * 60 * 60 * 1000);
            long leftTimer = endTimer - curTimer;
            leftTimer = leftTimer / 1000;
            if (leftTimer > 0) {
                m_LastTimeText.text = string.Format(TDLanguageTable.Get("Daily_button_3"), DateFormatHelper.FormatRemainTime(leftTimer));

                m_DailyButton.interactable = false;

                // The sprite name is compared first so the same sprite is not looked up again on
                // every tick.
                if (!m_BoxImage.sprite.name.Equals("icon-daily gift-box")) {
                    m_BoxImage.sprite = m_Loader.FindSprite("BonusSpritesData", "icon-daily gift-box");
                }
            } else {
                m_LastTimeText.text = TDLanguageTable.Get("Daily_button_1");
                m_DailyButton.interactable = true;

                if (!m_BoxImage.sprite.name.Equals("icon-daily gift-box1")) {
                    m_BoxImage.sprite = m_Loader.FindSprite("BonusSpritesData", "icon-daily gift-box1");
                }
            }

        }

        void TimeUpdate(int t) {
            UpdateTime();
        }
    }

}
