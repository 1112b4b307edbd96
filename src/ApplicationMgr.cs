/*
 * Supplies the setup steps that AbstractApplicationMgr invokes: third-party configuration (frame
 * rate, DOTween defaults, SDKs), the screen sleep setting, and the game start, which is handed to
 * GameMgr.
 */
using Ixberex;
using DG.Tweening;
using DG.Tweening.Core;

namespace SydaTia.Game
{
	/// <summary>
	/// App
	/// </summary>
	[TMonoSingleton("[App]/ApplicationMgr")]
	public class ApplicationMgr : AbstractApplicationMgr<ApplicationMgr>
	{
		#region AbstractApplicationMgr

		override protected void InitThirdLibConfig()
		{
			// App的目标帧率为60帧,不垂直刷新
			UnityEngine.Application.targetFrameRate = 60;
			UnityEngine.QualitySettings.vSyncCount = 0;

			// DOTween
			DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
			DOTween.defaultEaseType = Ease.Linear;

			// SDK
			SDKMgr.S.Init();
			// SDKMgr is initialized first, before the adapters and managers that InitSDK starts.
			InitSDK();
		}

		void InitSDK()
		{
			FacebookSocialAdapter.S.Init();
			DataAnalysisMgr.S.Init();
			BuglyMgr.S.Init();
            AdsMgr.S.Init();
            SocialMgr.S.Init();
		}

		/// <summary>
        /// 设置游戏环境
        /// </summary>
		override protected void InitAppEnvironment()
		{
            // 常亮
            UnityEngine.Screen.sleepTimeout = -1;
        }

		/// <summary>
		/// Starts the game by initializing GameMgr.
		/// </summary>
		override protected void StartGame()
		{
			GameMgr.S.InitGameMgr();
        }

		#endregion
	}
}
