/*
 * Reward detail panel that shows one of six group views, chosen by args[0]. Each case sets the
 * background tint and activates only its own group through SetGroupType. It then copies the title
 * item from the caller's data and opens the group with the remaining arguments. The close, mask
 * and claim buttons all play a click and hide the panel with its animation. Closing tells every
 * group to close, and the finished hide closes the panel.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MotivationPanel : AbstractAnimPanel
    {
        /// <summary>
        /// args[0] is converted to these values with GetStringEnum, and the chosen name is also
        /// shown as the type text.
        /// </summary>
        public enum MotivationTypeEnum
        {
            Task,
            Money,
            Gem,
            Item,
            FishingStar,
            SpinBonus,
        }

        [SerializeField]private Image[] m_ColorBg;
        [SerializeField] private Button m_BtnCloseMask;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnClaim;
        [SerializeField] private GamingInfoItemBase m_TitleItem;
        [SerializeField] private Text m_TxtType;

        /// <summary>
        /// One group per enum value; SetGroupType keeps exactly one of them active at a time.
        /// </summary>
        [SerializeField] private MotivationTaskGroup m_GroupSlider = null;
        [SerializeField] private MotivationBoxGroup m_GroupMoney = null;
        [SerializeField] private MotivationGemGroup m_GroupGem = null;
        [SerializeField] private MotivationSpinGroup m_GroupSpin = null;
        [SerializeField] private MotivationEquipGroup m_GroupItem = null;
        [SerializeField] private MotivationFishGroup m_GroupFish = null;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(CloseSelf);
            m_BtnCloseMask.onClick.AddListener(CloseSelf);
            // The claim button here only closes the panel. Rewards come from the groups' own
            // buttons or, for the coin and fish groups, from closing.
            m_BtnClaim.onClick.AddListener(CloseSelf);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            // Expected layouts: Task takes a TaskRecorder, a ResLoader and three strings. Money,
            // Gem and Item take a BoxDataRecorder and its GameObject. FishingStar and SpinBonus
            // take a number and a GameObject.
            if (args != null && args.Length > 0)
            {
                MotivationTypeEnum type = args[0].ToString().GetStringEnum<MotivationTypeEnum>();
                switch (type)
                {
                    case MotivationTypeEnum.Task:
                        // Tint indices per type: Task 1, Money 2, Gem and SpinBonus 3, Item 4,
                        // FishingStar 0.
                        SetColor(TSingleton<ColorModule>.S.GetUIColorByIndex(1));
                        SetGroupType(MotivationTypeEnum.Task);
                        TaskRecorder tr = args[1] as TaskRecorder;
                        // If args[1] is not a TaskRecorder, the group is shown but its title and
                        // group texts are not filled.
                        if (tr != null)
                        {
                            m_TitleItem.ItemClone(args[2] as ResLoader, (string)args[3], (string)args[4], (string)args[5]);
                            m_GroupSlider.OnOpen(tr);
                        }
                        break;
                    case MotivationTypeEnum.Money:
                        SetGroupType(MotivationTypeEnum.Money);
                        BoxDataRecorder boxMoney = args[1] as BoxDataRecorder;
                        SetColor(TSingleton<ColorModule>.S.GetUIColorByIndex(2));
                        if(boxMoney != null)
                        {
                            GameObject objMoney = args[2] as GameObject;
                            m_TitleItem.ItemClone(objMoney.GetComponent<GamingInfoItemBase>());
                            m_GroupMoney.OnOpen(boxMoney, objMoney);
                        }
                        break;
                    case MotivationTypeEnum.Gem:
                        SetGroupType(MotivationTypeEnum.Gem);
                        BoxDataRecorder boxGem = args[1] as BoxDataRecorder;
                        SetColor(TSingleton<ColorModule>.S.GetUIColorByIndex(3));
                        if(boxGem != null)
                        {
                            GameObject objGem = args[2] as GameObject;
                            m_TitleItem.ItemClone(objGem.GetComponent<GamingInfoItemBase>());
                            m_GroupGem.OnOpen(boxGem, objGem);
                        }
                        break;
                    case MotivationTypeEnum.Item:
                        SetColor(TSingleton<ColorModule>.S.GetUIColorByIndex(4));
                        SetGroupType(MotivationTypeEnum.Item);
                        BoxDataRecorder boxItem = args[1] as BoxDataRecorder;
                        if(boxItem != null)
                        {
                            GameObject objItem = args[2] as GameObject;
                            m_TitleItem.ItemClone(objItem.GetComponent<GamingInfoItemBase>());
                            m_GroupItem.OnOpen(boxItem, objItem);
                        }
                        break;
                    case MotivationTypeEnum.FishingStar:
                        SetColor(TSingleton<ColorModule>.S.GetUIColorByIndex(0));
                        SetGroupType(MotivationTypeEnum.FishingStar);
                        // The fish ID is parsed from the argument's string form, so both 7 and "7"
                        // give 7.
                        int id = int.Parse(args[1].ToString());
                        GameObject obj = args[2] as GameObject;
                        m_TitleItem.ItemClone(obj.GetComponent<GamingInfoItemBase>());
                        m_GroupFish.OnOpen(id, obj);
                        break;
                    case MotivationTypeEnum.SpinBonus:
                        SetColor(TSingleton<ColorModule>.S.GetUIColorByIndex(3));
                        SetGroupType(MotivationTypeEnum.SpinBonus);
                        int rank = int.Parse(args[1].ToString());
                        GameObject objSpin = args[2] as GameObject;
                        m_TitleItem.ItemClone(objSpin.GetComponent<GamingInfoItemBase>());
                        // The GameObject only supplies the title; the spin group receives just the
                        // rank.
                        m_GroupSpin.OnOpen(rank);
                        break;
                }
            }
        }

        protected override void OnClose()
        {
            // base.OnClose runs before the groups. The groups gate most of their cleanup on their
            // own activeSelf, so mainly the shown group resets. The coin and fish groups grant any
            // unclaimed reward here.
            base.OnClose();
            m_GroupSlider.OnClose();
            m_GroupMoney.OnClose();
            m_GroupGem.OnClose();
            m_GroupFish.OnClose();
            m_GroupItem.OnClose();
            m_GroupSpin.OnClose();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            // Removes the listeners that OnUIInit added.
            m_BtnClose.onClick.RemoveAllListeners();
            m_BtnCloseMask.onClick.RemoveAllListeners();
            m_BtnClaim.onClick.RemoveAllListeners();
        }

        void CloseSelf()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            // The hide finishes in OnPanelHideComplete, which then closes the panel.
            HideSelfWithAnim();
        }

        void SetGroupType(MotivationTypeEnum type)
        {
            m_TxtType.text = type.ToString();
            // Exactly one comparison is true, so one group ends active and the other five
            // inactive.
            m_GroupSlider.gameObject.SetActive(type == MotivationTypeEnum.Task);
            m_GroupMoney.gameObject.SetActive(type == MotivationTypeEnum.Money);
            m_GroupGem.gameObject.SetActive(type == MotivationTypeEnum.Gem);
            m_GroupItem.gameObject.SetActive(type == MotivationTypeEnum.Item);
            m_GroupFish.gameObject.SetActive(type == MotivationTypeEnum.FishingStar);
            m_GroupSpin.gameObject.SetActive(type == MotivationTypeEnum.SpinBonus);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

        void SetColor(Color color)
        {
            // Every background image gets the same tint.
            for(int i = 0; i< m_ColorBg.Length; i++)
            {
                m_ColorBg[i].color = color;
            }
        }
    }
}
