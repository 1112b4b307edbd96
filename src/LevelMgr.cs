/*
 * Runs level setup and level switching as a singleton that drives other managers. Init paints the
 * water for the saved level at once, and SwitchLevel plays a move-out, change, move-in sequence
 * through nested boat-move callbacks. SwitchLevelCompleted announces the end once the boat has
 * moved back in.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class LevelMgr : TSingleton<LevelMgr>
	{
        #region field attribute
        #endregion

        #region public method
        public void Init()
        {
            TMonoSingleton<EffectControl>.S.ChangeWaterColor(DataClassHandler<GameData>.data.nowLevel, 0);
            TMonoSingleton<EffectControl>.S.ShowWaterNoise(false, 0);
        }

        public void SwitchLevel(bool isNew = false)
        {
            // Auto fishing stops before the boat leaves and is restarted inside the callback, once
            // the new level and fish pool are in place.
            TMonoSingleton<BoatMgr>.S.CloseAutoFish();
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.LoadingPanel,  null, 2);
            TMonoSingleton<BoatMgr>.S.GetBoat().modelCtrl.ShowMovingEff(true);
            TMonoSingleton<BoatMgr>.S.MoveBoat(true, 3f, () =>
            {
                TMonoSingleton<FishMgr>.S.NewGame();
                DataClassHandler<GameData>.data.AddLevel(isNew);
                TMonoSingleton<FishMgr>.S.ResetFishPool();
                TMonoSingleton<BoatMgr>.S.OpenAutoFish();
                CloseLoading();
                // Runs after AddLevel, so nowLevel is already the new level; the colour fades over
                // 0.5 s instead of snapping as it does in Init.
                TMonoSingleton<EffectControl>.S.ChangeWaterColor(DataClassHandler<GameData>.data.nowLevel, 0.5f);
                // GameplayMgr hosts the delayed call; the moving effect turns off 1.5 s into the 3
                // s move back in.
                TMonoSingleton<GameplayMgr>.S.CallWithDelay(() =>
                {
                    TMonoSingleton<BoatMgr>.S.GetBoat().modelCtrl.ShowMovingEff(false);
                }, 1.5f);
                TMonoSingleton<BoatMgr>.S.MoveBoat(false, 3f, () =>
                {
                    SwitchLevelCompleted();
                });
            });
        }

        private void CloseLoading()
        {
            // The as-cast yields null when the panel isn't found or isn't a LoadingPanel, and then
            // nothing is closed.
            var loadPanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.LoadingPanel) as LoadingPanel;
            if(loadPanel != null)
            {
                loadPanel.CloseSelf(1f);
            }
        }

        private void SwitchLevelCompleted()
        {
            TMonoSingleton<FishMgr>.S.InitCreater();
            TSingleton<EventSystem>.S.Send(EventID.SwitchLevelComplete);
        }

        #endregion
    }
}
