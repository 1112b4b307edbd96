/*
 * A popup that describes either a boat skill or a crew member, then hides itself after 3 seconds.
 * OnPanelOpen reads a type and a data object from its arguments, fills the level, icon and
 * description, and restarts the auto-hide timer. AutoHidePanel hides the popup and clears that
 * timer. The panel closes itself when the hide animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class SkillInfoPanel : AbstractAnimPanel
    {
        /// <summary>
        /// What the popup shows, as OnPanelOpen reads its first argument: 1 a crew member, 2 a
        /// boat skill.
        /// </summary>
        public enum ShowType
        {
            Crew = 1,
            Boat = 2,
        }

        [SerializeField]
        private Image m_SkillIcon = null;
        [SerializeField]
        private Text m_SkillDesc = null;
        [SerializeField]
        private Text m_levelText = null;

        private ResLoader m_Loader = null;
        /// <summary>
        /// -1 means no timer is pending.
        /// </summary>
        private int m_Timer = -1;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_Loader = ResLoader.Allocate("SkillInfoPanel");
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);



            // Without arguments nothing is redrawn and no sound plays, but the auto-hide timer
            // still starts.
            if (args != null && args.Length > 0)
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Effect_Upgrade");

                int type = (int)args[0];
                // Only 2 selects the boat branch; any other value, not just 1, is read as a crew
                // member.
                if (type == 2)
                {
                    TDCarrierSkill data = args[1] as TDCarrierSkill;
                
                    CoreEffectData effData = DataClassHandler<GameData>.data.coreData.GetCoreEffData(data.id);
                
                    m_levelText.text = string.Format("Lv{0}", effData.effLvl);
                
                    m_SkillIcon.sprite = GameExtensions.FindSprite(m_Loader, "upgradeSpritesData", data.carrierSkillIcon);
                
                    // Value is base plus level times step, e.g. base 5, step 2 and level 3 give
                    // 11.
                    int value = int.Parse(data.skillBaseVal) + effData.effLvl * int.Parse(data.skillAddVal);
                
                    // The effect's text is a format string filled with the per-level step and the
                    // total.
                    m_SkillDesc.text = string.Format(TDLanguageTable.Get(TDEffectTable.GetData(int.Parse(data.skillId)).text), data.skillAddVal, value);
                }
                else
                {
                    CrewInfo info = args[1] as CrewInfo;
                
                    m_levelText.text = string.Format("Lv{0}", info.level);
                
                    m_SkillIcon.sprite = GameExtensions.FindSprite(m_Loader, "CrewSpritesData", info.GetData().crewIcon_big);
                
                    var skillList = info.GetData().SkillList;
                
                    string skillDesc = string.Empty;
                
                    // Builds one line per skill, joined by newlines, each filled with the base
                    // value and the crew member's current value for that skill.
                    for (int i = 0; i < skillList.Count; i++)
                    {
                        BigInteger effVal = info == null ? 0 : info.GetSkillValue(skillList[i]);
                        skillDesc += string.Format(TDLanguageTable.Get(TDEffectTable.GetData(skillList[i]).text), info.GetData().SkillBaseList[i], effVal);
                        if (i < skillList.Count - 1)
                        {
                            skillDesc += "\n";
                        }
                
                        // Set on every pass; after the loop it holds all lines.
                        m_SkillDesc.text = skillDesc;
                    }
                }
            }

            // Cancels the timer from an earlier open so only the latest 3-second countdown hides
            // the panel.
            if(m_Timer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
            }

            // The callback's argument goes to AutoHidePanel, which does not read it.
            m_Timer = TMonoSingleton<Timer>.S.Post2Really((var)=>
                {
                    AutoHidePanel(var);
                }, 3.0f);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

        public void AutoHidePanel(int t)
        {
            HideSelfWithAnim();

            // Clears the stored ID so a later open does not cancel a timer that already ran.
            if (m_Timer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);

                m_Timer = -1;
            }
        }
    }
}
