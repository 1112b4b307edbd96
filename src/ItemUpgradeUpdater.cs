/*
 * Fills an equipment row of the upgrade list. It swaps the crew widgets for the equipment ones,
 * then for equipment id id + 1 shows background, icon, level, equipped mark and piece count.
 * RefreshButton sets the gem price and whether the upgrade is possible.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class ItemUpgradeUpdater : ButtonUpdater 
	{
		public override void UpdateButtonUI(GamingUpgradePrefab item, UpgradeHandler handler, int id)
        {
            base.UpdateButtonUI(item, handler, id);

            item.equipRoot.SetActive(true);
            item.levelSlider.gameObject.SetActive(false);
            item.iconImage.gameObject.SetActive(false);
            item.stageImage.gameObject.SetActive(false);
            item.SetCostWithGem(true);

            EquipInfo info = TSingleton<EquipMgr>.S.GetEquipInfoById(id + 1);
            // With no equipment for this id, the equipment fields are left as they are.
            if (info != null)
            {
                item.lockedGo.SetActive(false);
                item.unlockGo.SetActive(!item.lockedGo.activeSelf);
                item.levelText.gameObject.SetActive(!item.lockedGo.activeSelf);
                // Level 0 uses a fixed background; higher levels use the one for the item's
                // quality.
                item.equipBg.sprite = info.level == 0 ? item.m_Loader.FindSprite("EquipmentSpritesData", string.Format("ui-XBL-button-item-7")) : item.m_Loader.FindSprite("EquipmentSpritesData", string.Format("ui-XBL-button-item-bg-{0}", info.Data().equipQua));
                item.usedGo.SetActive(info.isEquiped);
                item.equipIcon.sprite = item.m_Loader.FindSprite("EquipmentSpritesData", info.Data().equipIcon);
                // The icon material's _EffectAmount is 1 at level 0 and 0 from level 1.
                item.equipIcon.material.SetFloat("_EffectAmount", info.level == 0 ? 1 : 0);
                item.equiplevelText.text = info.level.ToString();
                // Pieces owned over pieces needed for the current level, the same count the
                // upgrade check uses.
                item.equippieceText.text = string.Format("{0}/{1}",info.ownPiece, TSingleton<EquipMgr>.S.GetNeedPieceByLevel(info.level));
                RefreshButton(item, info);
            }
        }

        private void RefreshButton(GamingUpgradePrefab item, EquipInfo info)
        {           
            // Priced for the next level, matching what ItemUpgradeHandler charges.
            BigInteger price = FormulaCaculator.CalcFormulaVal(info.Data().formulald, info.level + 1, info.Data().PriceFloats);
            item.priceText.text = price.ToString();
            // An upgrade needs a level below the cap, enough gems and enough pieces for the
            // current level.
            item.btnConfirm.interactable = info.level < info.Data().lvlLimit && DataClassHandler<GameData>.data.GetGems() >= price && !(info.ownPiece < TSingleton<EquipMgr>.S.GetNeedPieceByLevel(info.level));
            // The button sprite follows whether the upgrade is possible.
            if (item.btnConfirm.interactable)
            {
                item.upgradeImage.sprite = item.m_Loader.FindSprite("GameSpritesData", "ui-XBL-button-crew1");
            }
            else
            {
                item.upgradeImage.sprite = item.m_Loader.FindSprite("GameSpritesData", "ui-XBL-button-crew3");
            }
            item.upgradeImage.SetNativeSize();
        }        
	}
}
