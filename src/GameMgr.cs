using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Game entry point, run by the app manager once the app is set up: shows the logo, loads the
    /// config tables and their lookups, then starts the gameplay.
    /// </summary>
    public class GameMgr : TSingleton<GameMgr>
    {
        public void InitGameMgr()
        {
            Log.i("GameMgr.InitGameMgr");
            UIDataModule.RegisterStaticPanel();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LogoPanel);

            TableLoader.LoadAll(
                TDConstTable.metaData,
                TDLanguageTable.metaData,
                TDPurchaseTable.metaData,
                TDFishTable.metaData,
                TDMapTable.metaData,
                TDCrewTable.metaData,
                TDCarrierTable.metaData,
                TDCarrierSkillTable.metaData,
                TDEffectTable.metaData,
                TDEquipBoxTable.metaData,
                TDEquipmentTable.metaData,
                TDQuestTable.metaData,
                TDSignTable.metaData,
                TDSpinTable.metaData,
                TDUpgradeItemTable.metaData);
            TDQuestTable.InitQuest();
            TDEquipBoxTable.InitRank();
            TDEquipmentTable.InitQualified();

            TMonoSingleton<GameplayMgr>.S.InitGameplay();
        }
    }
}
