/*
 * Registers UI panels with UIDataTable, pairing each panel id with a prefab path.
 * RegisterStaticPanel is static: it sets the path prefixes, turns AB mode off and registers only
 * the logo panel, so it can be called before any module instance exists. When the module wakes,
 * OnComAwake sets the prefixes again and registers the full set of panels with AB mode on.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class UIDataModule : AbstractModule
    {
        //初始化UI路径
        public static void RegisterStaticPanel()
        {
            // The prefixes are set before any panel is added. Both entry points call this, so
            // neither one depends on the other having run first.
            InitUIPath();
            UIDataTable.SetABMode(false);

            UIDataTable.AddPanelData(UIID.LogoPanel, null, "LogoPanel/LogoPanel", true, 0);
        }

        protected override void OnComAwake()
        {
            InitUIPath();
            RegisterAllPanel();
        }


        //这里可以选择调整UI路径，以及资源加载方式。
        static void InitUIPath()
        {
            // Panel and page prefixes are kept identical; {0} is the composite-format placeholder
            // for the per-panel path.
            PanelData.PREFIX_PATH = "Resources/UI/Panels/{0}";
            PageData.PREFIX_PATH = "Resources/UI/Panels/{0}";
        }

        void RegisterAllPanel()
        {
            // The mode is switched on before the AddPanelData calls below, whereas
            // RegisterStaticPanel switches it off for the logo panel.
            UIDataTable.SetABMode(true);

            UIDataTable.AddPanelData(EngineUI.FloatMessagePanel, null, "Common/FloatMessagePanel", true, 1);
            UIDataTable.AddPanelData(EngineUI.MsgBoxPanel, null, "Common/MsgBoxPanel", true, 1);
            // The last argument is 0 for the two guide overlay panels here and for
            // OfficialVersionAdPanel, GuideWordsPanel, TempGuidePanel and the logo panel; every
            // other panel passes 1.
            UIDataTable.AddPanelData(EngineUI.HighlightMaskPanel, null, "Guide/HighlightMaskPanel", true, 0);
            UIDataTable.AddPanelData(EngineUI.GuideHandPanel, null, "Guide/GuideHandPanel", true, 0);
            UIDataTable.AddPanelData(EngineUI.MaskPanel, null, "Common/MaskPanel", true, 1);
            UIDataTable.AddPanelData(EngineUI.ColorFadeTransition, null, "Common/ColorFadeTransition", true, 1);
            // This is the only registration that passes false as the fourth argument.
            UIDataTable.AddPanelData(SDKUI.AdDisplayer, null, "Common/AdDisplayer", false, 1);
            // This is the only path here with no folder segment.
            UIDataTable.AddPanelData(SDKUI.OfficialVersionAdPanel, null, "OfficialVersionAdPanel", true, 0);
            UIDataTable.AddPanelData(UIID.GuideWordsPanel, null, "GamePanel/GuideWordsPanel", true, 0);
            UIDataTable.AddPanelData(UIID.TempGuidePanel, null, "GamePanel/TempGuidePanel", true, 0);
            UIDataTable.AddPanelData(UIID.AdConfirmPanel, null, "GamePanel/AdConfirmPanel", true, 1);
            UIDataTable.AddPanelData(UIID.GamingPanel, null, "GamePanel/GamingPanel", true, 1);
            UIDataTable.AddPanelData(UIID.LoadingPanel, null, "GamePanel/LoadingPanel", true, 1);
            UIDataTable.AddPanelData(UIID.UpgradePanel, null, "GamePanel/UpgradePanel", true, 1);
            UIDataTable.AddPanelData(UIID.MotivationPanel, null, "GamePanel/MotivationPanel", true, 1);
            UIDataTable.AddPanelData(UIID.EquipPanel, null, "GamePanel/EquipPanel", true, 1);
            UIDataTable.AddPanelData(UIID.EquipBoxPanel, null, "GamePanel/EquipBoxPanel", true, 1);
            UIDataTable.AddPanelData(UIID.CrewPanel, null, "GamePanel/CrewPanel", true, 1);
            UIDataTable.AddPanelData(UIID.WorldUIPanel, null, "GamePanel/WorldUIPanel", true, 1);
            UIDataTable.AddPanelData(UIID.ArchivePanel, null, "GamePanel/ArchivePanel", true, 1);
            UIDataTable.AddPanelData(UIID.BonusPanel, null, "GamePanel/BonusPanel", true, 1);
            UIDataTable.AddPanelData(UIID.OfflinePanel, null, "GamePanel/OfflinePanel", true, 1);
            UIDataTable.AddPanelData(UIID.SettingPanel, null, "GamePanel/SettingPanel", true, 1);
            UIDataTable.AddPanelData(UIID.CompassPanel, null, "GamePanel/CompassPanel", true, 1);
            UIDataTable.AddPanelData(UIID.NewGamePanel, null, "GamePanel/NewGamePanel", true, 1);
            UIDataTable.AddPanelData(UIID.RatePanel, null, "GamePanel/RatePanel", true, 1);
            UIDataTable.AddPanelData(UIID.GameInfoPanel, null, "GamePanel/GameInfoPanel", true, 1);
            UIDataTable.AddPanelData(UIID.WheelPanel, null, "GamePanel/WheelPanel", true, 1);
            UIDataTable.AddPanelData(UIID.SignPanel, null, "GamePanel/SignPanel", true, 1);
            UIDataTable.AddPanelData(UIID.GetItemPanel, null, "GamePanel/GetItemPanel", true, 1);
            UIDataTable.AddPanelData(UIID.SkillInfoPanel, null, "GamePanel/SkillInfoPanel", true, 1);
        }
    }
}
