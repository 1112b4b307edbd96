/*
 * Collects string and float constants shared across the game: analytics event names, ad placement
 * names, an asset data name, fish coordinate limits, save keys and audio clip names.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
	public class Define
	{
		#region 事件埋点

		/// <summary>
		/// Event tracking names. The string values, not the constant names, are what any comparison
		/// or report sees, so editing a value changes the event name itself.
		/// </summary>
		public const string BUZZ_STATE = "BuzzState";

		/// <summary>
		/// Ad placement names; the suffixes separate interstitial, reward and banner placements.
		/// </summary>
		public const string AD_CLOSE_PANEL_INTER = "ClosePanelInter";
		public const string AD_BONUS_REWARD = "BounsReward";
		public const string AD_HOME_BANNER = "MainBanner";
		public const string AD_BACK_REWARD = "BackReward";
		public const string AD_SHOP_REWARD = "ShopReward";
		public const string AD_MAIN_INTER = "MainInter";

		/// <summary>
		/// Names of gameplay milestone events, such as starting, upgrading, finishing tasks and
		/// boss fights.
		/// </summary>
		public const string START_GAME = "StartGaming";
		public const string GET_NEW_CREW = "GetNewCrew";
		public const string UPGRADE_CREW = "UpgradeCrew";
		public const string UPGRADE_CARRIER = "UpgradeCarrier";
		public const string UPGRADE_CARRIER_SKILL = "UpgradeCarrierSkill";
		public const string BONUS_CLICKED = "ClickBonus";
		public const string NEW_GAME = "NewGame";
		public const string UPGRADE_LEVEL = "UpgradeLevel";
		public const string FINISH_TASK = "FinishTask";
		public const string GEN_BOSS = "GenerateBoss";
		public const string KILL_BOSS = "KillBoss";
		public const string UPGRADE_ALWAYS_AD = "UpgradeAlwaysAD";

		#endregion

		#region Assets

		public const string TextureAssetsData = "BundleSpritesData";

        /// <summary>
        /// Fish coordinate limits, one per axis.
        /// </summary>
        public const float FISH_MAX_X = 3.5f;
        public const float FISH_MAX_Y = 7.2f;

        /// <summary>
        /// Lookup keys for locally saved flags and values. Changing a value points readers at a
        /// different key, so anything stored under the old key is no longer found.
        /// </summary>
        public const string UPGRADE_NO_ADPOPUP_SAVEKEY = "UpgradeNoAdPopUp3365123";
        public const string QUALITY_SAVEKEY = "Quailty123123";
        public const string NAME_SAVEKEY = "username12435";
        public const string LENGEND_BOX_SAVEKEY = "lengendbox454";
        public const string SPECIAL_OFFER_SAVEKEY = "specialoffer368653";
        public const string FREE_SPIN_SAVEKEY = "freespin368653";
        public const string WHEEL_REWARD_SAVEKEY = "wheelreward537898";
        #endregion

        /*----audio---*/
        public const string AUDIO_EFFECT_AUTOFISH = "Effect_AutoFish";
        /// <summary>
        /// Sound effect clip names; each value must match the name of an existing clip asset.
        /// </summary>
        public const string AUDIO_EFFECT_BIRD = "Effect_bird";
        public const string AUDIO_EFFECT_CLICK = "Effect_Click";
        public const string AUDIO_EFFECT_FISH = "Effect_Fish";
        public const string AUDIO_EFFECT_LEVELUP = "Effect_LevelUp";
        public const string AUDIO_EFFECT_RESET = "Effect_Reset";
        public const string AUDIO_EFFECT_SIDE = "Effect_Side";
        public const string AUDIO_EFFECT_TANK = "Effect_Tank";
        public const string AUDIO_EFFECT_UNLOCK = "Effect_Unlock";
        public const string AUDIO_EFFECT_UPGRADE = "Effect_Upgrade";
        public const string AUDIO_EFFECT_BILLING = "Effect_Billing";
        public const string AUDIO_EFFECT_UNLOCKCAT = "Effect_UnlockCat";
        public const string AUDIO_EFFECT_CHANGECAT = "Effect_ChangeCat";

        /// <summary>
        /// Background music names for normal play and boss fights.
        /// </summary>
        public const string AUDIO_MUSIC_BG = "Music_bg";
        public const string AUDIO_MUSIC_BOSS = "Music_boss";
        /*---------*/
    }
}
