/*
 * The top HUD shows coins, gems, the current map's icon and name, the equipped item icons and a
 * slider of coin progress toward the cost of the current map level. OnUIInit subscribes to six
 * global events: coin and gem changes, equipment refresh, map level-up, level switch and gem fly.
 * BeforDestroy unsubscribes them. OnOpen calls the display handlers directly with key 0 to refresh
 * everything. Two endless DOTween sequences started at init rock and pulse the map icon together.
 * A gem-fly event plays a flying-diamond effect, and the gems are credited only in that effect's
 * completion callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GameInfoPanel : AbstractPanel
    {
        [SerializeField]
        private Image m_FishIcon;

        [SerializeField]
        private Text m_MapName;

        [SerializeField]
        private Text m_TxtCoins;

        [SerializeField]
        private Slider m_CoinSlider;

        [SerializeField]
        private Text m_TxtGems;

        [SerializeField]
        private Button m_BtnSetting;

        [SerializeField]
        private Button m_HeadButton;

        [SerializeField]
        private Image[] m_EquipIcons;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnSetting.onClick.AddListener(OnClickSetting);
            m_HeadButton.onClick.AddListener(OnClickHead);

            TSingleton<EventSystem>.S.Register(EventID.OnCoinsAdd, UpdateCoins);
            TSingleton<EventSystem>.S.Register(EventID.OnGemAdd, UpdateGems);
            TSingleton<EventSystem>.S.Register(EventID.RefeshEquip, UpdateEquip);
            TSingleton<EventSystem>.S.Register(EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.Register(EventID.SwitchLevelComplete, SwitchLevelComplete);
            TSingleton<EventSystem>.S.Register(EventID.OnGemFly, OnGemFly);

            // Rotates to +3 degrees, back to 0, to -3 degrees and back to 0, each step taking 0.5
            // s. The loop count of -1 repeats this forever, so one full rock lasts 2 s.
            float roteDuration = 0.5f;
            DOTween.Sequence()
                .Append(m_FishIcon.transform.DOLocalRotate(new Vector3(0, 0, 3), roteDuration, RotateMode.Fast))
                .Append(m_FishIcon.transform.DOLocalRotate(new Vector3(0, 0, 0), roteDuration, RotateMode.Fast))
                .Append(m_FishIcon.transform.DOLocalRotate(new Vector3(0, 0, -3), roteDuration, RotateMode.Fast))
                .Append(m_FishIcon.transform.DOLocalRotate(new Vector3(0, 0, 0), roteDuration, RotateMode.Fast))
                .SetEase(Ease.Linear)
                .SetLoops(-1);

            // Runs in parallel with the rotation and scales 1.03, 1, 0.97, 1 at 0.5 s per step. It
            // also takes 2 s per loop and never ends.
            float scaleDuration = 0.5f;
            DOTween.Sequence()
                .Append(m_FishIcon.transform.DOScale(Vector3.one * 1.03f, scaleDuration))
                .Append(m_FishIcon.transform.DOScale(Vector3.one * 1f, scaleDuration))
                .Append(m_FishIcon.transform.DOScale(Vector3.one * 0.97f, scaleDuration))
                .Append(m_FishIcon.transform.DOScale(Vector3.one * 1f, scaleDuration))
                .SetEase(Ease.Linear)
                .SetLoops(-1);
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            // These handlers get an empty params array here, so UpdateCoins skips its bump
            // animation on open.
            UpdateCoins(0);
            UpdateGems(0);
            UpdateEquip(0);
            UpdateFishIcon(0);
        }



        private void UpdateCoins(int key, params object[] args)
        {
            string coinStr = string.Format("${0}", BigIntToShortHelper.BigToShortString(PlayerInfoMgr.playerCoins, BigIntToShortHelper.ShortType.ShortLine));
            m_TxtCoins.text = coinStr;
            // Once nowLevel reaches TDMapTable.count there is no further map cost to measure
            // against, so the slider is hidden.
            if (DataClassHandler<GameData>.data.nowLevel < TDMapTable.count)
            {
                // Shown again once a new game has left the last map.
                m_CoinSlider.gameObject.SetActive(true);
                if (TDMapTable.GetCostByIndex(DataClassHandler<GameData>.data.nowLevel) >= DataClassHandler<GameData>.data.GetCoins())
                {
                    // BigInteger division drops fractions, so the coins are first scaled by
                    // 1,000,000 to keep six decimal places. Example: 250 coins against a cost of
                    // 1000 gives 250,000,000 / 1000 = 250,000, and 250,000 / 1,000,000 = 0.25 on
                    // the slider. The value goes through a string to reach double.
                    BigInteger subCoin = DataClassHandler<GameData>.data.GetCoins() * 1000000 / TDMapTable.GetCostByIndex(DataClassHandler<GameData>.data.nowLevel);
                    double value = double.Parse(subCoin.ToString()) / 1000000;
                    m_CoinSlider.value = (float)value;
                }
                else
                {
                    // Coins above the cost fill the bar. Coins exactly equal to the cost take the
                    // first branch and also give 1.
                    m_CoinSlider.value = 1;
                }
            }
            else
            {
                m_CoinSlider.gameObject.SetActive(false);
            }

            // Only a true first argument triggers the bump: scale up to 1.15 in 0.1 s, then back
            // to 1 in 0.1 s.
            if (args.Length > 0 && (bool)args[0])
            {
                // Killing the running tween and resetting the scale keeps rapid coin gains from
                // stacking bumps and leaving the text at a scale other than one.
                m_TxtCoins.transform.DOKill();
                m_TxtCoins.transform.localScale = Vector3.one;

                m_TxtCoins.transform.DOScale(Vector3.one * 1.15f, 0.1f)
                    .OnComplete(()=> 
                    {
                        m_TxtCoins.transform.DOScale(Vector3.one, 0.1f);
                    });
            }
        }

        private void UpdateGems(int key, params object[] args)
        {
            m_TxtGems.text = PlayerInfoMgr.playerGems.ToString();
            // Unlike the coins case, any argument at all, not just true, triggers the larger 1.3
            // gem bump.
            if (args != null && args.Length > 0)
            {
                m_TxtGems.transform.DOKill();
                m_TxtGems.transform.localScale = Vector3.one;

                m_TxtGems.transform.DOScale(Vector3.one * 1.3f, 0.1f)
                    .OnComplete(()=> 
                    {
                        m_TxtGems.transform.DOScale(Vector3.one, 0.1f);
                    });
            }
        }

        private void OnGemFly(int key, params object[] param)
        {
            if(param != null && param.Length > 0)
            {
                // Payload layout: [0] is the start position as a '|'-separated string, [1] is the
                // diamond count and [2] chooses the big effect.
                Vector3 start = param[0].ToString().String2Vector3('|');
                int diamond = int.Parse(param[1].ToString());
                bool big = (bool)param[2];
                if (!big)
                {
                    // The gems are added only in the effect's completion callback, so the counter
                    // changes when the animation finishes, not when the event arrives.
                    TMonoSingleton<EffectControl>.S.PlayGetDiamondEffect(m_TxtGems.transform, start, m_TxtGems.transform.localPosition, () => 
                    {
                        PlayerInfoMgr.AddGems(diamond);
                    }, 0.6f);
                }
                else
                {
                    TMonoSingleton<EffectControl>.S.PlayGetDiamondBigEffect(m_TxtGems.transform, start, m_TxtGems.transform.localPosition, () =>
                    {
                        PlayerInfoMgr.AddGems(diamond);
                    }, 0.6f);
                }
            }
        }

        private void UpdateFishIcon(int key, params object[] args)
        {
            // The map row for nowLevel supplies the sprite and the language key for the name.
            // SetNativeSize resizes the image to fit the new sprite.
            var data = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel);
            m_FishIcon.sprite = FindSprite(data.mapIcon);
            m_FishIcon.SetNativeSize();
            m_MapName.text = TDLanguageTable.Get(data.mapName);
        }

        private void UpdateEquip(int key, params object[] args)
        {
            List<int> equipIDs = TSingleton<EquipMgr>.S.GetEquipedList();
            // Loops over the icon slots and reads the equipped list at the same index. An ID of -1
            // marks an empty slot.
            for (int i = 0; i < m_EquipIcons.Length; ++i)
            {
                if (equipIDs[i] == -1)
                {
                    // An empty slot is made fully transparent rather than deactivated. Its old
                    // sprite stays assigned but invisible.
                    m_EquipIcons[i].color = new Color(1, 1, 1, 0);
                }
                else
                {
                    m_EquipIcons[i].sprite = FindSprite(TDEquipmentTable.GetData(equipIDs[i]).equipIcon);
                    m_EquipIcons[i].color = new Color(1, 1, 1, 1);
                }
            }
        }


        protected override void OnClose()
        {
            base.OnClose();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();

            m_BtnSetting.onClick.RemoveAllListeners();

            TSingleton<EventSystem>.S.UnRegister(EventID.OnCoinsAdd, UpdateCoins);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGemAdd, UpdateGems);
            TSingleton<EventSystem>.S.UnRegister(EventID.RefeshEquip, UpdateEquip);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.UnRegister(EventID.SwitchLevelComplete, SwitchLevelComplete);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGemFly, OnGemFly);
        }

        private void OnClickSetting()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            UIMgr.S.OpenPanel(UIID.SettingPanel);
        }


        private void OnClickHead()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            UIMgr.S.OpenPanel(UIID.CompassPanel);
        }

        private void OnLevelUp(int key, params object[] param)
        {
            UpdateFishIcon(0);
            // The progress slider measures against the new map's next unlock.
            UpdateCoins(0);
        }

        private void SwitchLevelComplete(int key, params object[] param)
        {
            
        }

        

        /// <summary>
        /// 设置按钮是否可点击状态。
        /// </summary>
        /// <param name="state">If set to <c>true</c> state.</param>
        public void SetSettingState (bool state)
        {
            // Disabling the Button component stops it from handling clicks. Its interactable flag
            // is not changed.
            if(m_BtnSetting!=null)
            {
                m_BtnSetting.enabled = state;
            }
        }
    }
}
