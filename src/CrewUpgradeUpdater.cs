/*
 * Fills a crew row of the upgrade list: it shows the level slider and crew icon, prices in gems
 * and marks the crew chosen by the saved CatSkin. RefreshButton then picks the price, label,
 * button sprite and enabled state for three cases: not owned, owned below its level cap, and owned
 * at the cap.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class CrewUpgradeUpdater : ButtonUpdater 
	{
		public override void UpdateButtonUI(GamingUpgradePrefab item, UpgradeHandler handler, int id)
        {
            base.UpdateButtonUI(item, handler, id);

            item.equipRoot.SetActive(false);
            item.levelSlider.gameObject.SetActive(true);
            item.iconImage.gameObject.SetActive(true);
            item.btnConfirm.interactable = true;
            item.SetCostWithGem(true);

            item.lockedGo.SetActive(false);
            item.unlockGo.SetActive(!item.lockedGo.activeSelf);

            // The saved CatSkin, 1 when unset, is compared with the crew id id + 1.
            item.stageImage.gameObject.SetActive(PlayerPrefs.GetInt("CatSkin", 1) == (id + 1));

            TDCrew conf = TDCrewTable.GetData(id + 1);
            if (conf != null)
            {
                CrewInfo info = TSingleton<CrewMgr>.S.GetCrewInfoById(conf.id);
                // Owned crews get the big icon, unowned ones the shadow.
                item.iconImage.sprite = info != null ? item.m_Loader.FindSprite("CrewSpritesData", conf.crewIcon_big) : item.m_Loader.FindSprite("CrewSpritesData", conf.crewIcon_shadow);
                item.levelText.gameObject.SetActive(!item.lockedGo.activeSelf);
                item.levelText.text = info == null ? "Lv.0" : string.Format("Lv.{0}",info.level);

                RefreshButton(item, conf, info);
            }
        }


        private void RefreshButton(GamingUpgradePrefab item, TDCrew conf, CrewInfo info)
        {
            // has is true when the crew is not owned; canUp is true only for an owned crew whose
            // level has reached its positive lvlLimit.
            bool has = info == null;
            bool canUp = info == null ? false : (conf.lvlLimit > 0 && !(info.level < conf.lvlLimit));

            BigInteger price = FormulaCaculator.CalcFormulaVal(conf.formulald, info == null ? 0 : info.level, conf.PriceFloats);
            if (!has)
            {
                if (canUp)
                {
                    item.upgradeImage.sprite = item.m_Loader.FindSprite("GameSpritesData", "ui-XBL-button-crew3");
                   
                    item.priceText.text = TDLanguageTable.Get("Max");
                    item.SetCostWithGem(false);
                }
                else
                {
                    item.priceText.text = string.Format("{0}",price);
                    item.upgradeImage.sprite = item.m_Loader.FindSprite("GameSpritesData", "ui-XBL-button-crew1");
                }
            }
            else
            {
                // An unowned crew shows its unlock price.
                price = conf.unlock;
                item.priceText.text = string.Format("{0}",price);
                item.upgradeImage.sprite = item.m_Loader.FindSprite("GameSpritesData", "ui-XBL-button-crew3");
            }
            bool canUpByAd = TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady;
            item.upgradeImage.SetNativeSize();
            // At the cap the button is off; otherwise it needs gems at least equal to the shown
            // price.
            item.btnConfirm.interactable = canUp ? false : PlayerInfoMgr.playerGems >= price;
            // For example, level 3 with lvlLimit 10 fills the slider to 0.3; with no limit it stays
            // empty.
            item.levelSlider.value = info == null || conf.lvlLimit <= 0 ? 0 : info.level / (float)conf.lvlLimit;
        }        
	}
}
