/*
 * Fills an upgrade row for the carrier's core level. It reveals the price, icon and level slider,
 * hides the equipment and stage parts, then either prices the next level or shows the max state.
 * The level is read from saved game data and compared with the carrier table's count. The price is
 * cut by the discount skill before it is checked against the player's coins.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class BoatUpgradeUpdater : ButtonUpdater
    {
        public override void UpdateButtonUI(GamingUpgradePrefab item, UpgradeHandler handler, int id)
        {
            base.UpdateButtonUI(item, handler, id);
            item.priceText.gameObject.SetActive(true);
            item.equipRoot.SetActive(false);
            item.iconImage.gameObject.SetActive(true);
            item.levelSlider.gameObject.SetActive(true);
            item.stageImage.gameObject.SetActive(false);
            item.SetCostWithGem(false);

            item.iconImage.sprite = GameExtensions.FindSprite(item.m_Loader, "upgradeSpritesData", "CarrierSkill_boat");
            item.levelText.text = string.Format("Lv.{0}", (int)DataClassHandler<GameData>.data.coreData.coreLvl + 1);

            // Fill is coreLvl over the table count, e.g. 3 of 10 gives 0.3.
            item.levelSlider.value = (float)(int)DataClassHandler<GameData>.data.coreData.coreLvl / TDCarrierTable.count;
            // The entry looked up is one past the displayed level, e.g. coreLvl 0 shows Lv.1 and
            // prices entry 2; a missing entry means there is no further level.
            TDCarrier data = TDCarrierTable.GetData((int)DataClassHandler<GameData>.data.coreData.coreLvl + 2);
            // Locked is always off here, so the unlocked group and the level text always show.
            item.lockedGo.SetActive(false);
            item.unlockGo.SetActive(!item.lockedGo.activeSelf);
            item.levelText.gameObject.SetActive(!item.lockedGo.activeSelf);

            if (data != null)
            {
                RefreshButton(item, data);
            }
            else
            {
                // In this max state the button stays visible but cannot be pressed.
                item.upgradeImage.sprite = GameExtensions.FindSprite(item.m_Loader, "GameSpritesData", "ui-XBL-button-crew3");
                item.upgradeImage.SetNativeSize();
                item.priceText.text = TDLanguageTable.Get("Max");
                item.btnConfirm.interactable = false;
            }
        }

        private void RefreshButton(GamingUpgradePrefab item, TDCarrier conf)
        {
            item.iconImage.material.SetFloat("_EffectAmount", 0.0f);
            BigInteger price = new BigInteger(conf.unlock);
            // The skill value is a percentage off, e.g. 20 gives a discount of 0.8 and a price of
            // unlock × 80 / 100, so 1000 becomes 800; multiplying before dividing keeps the
            // big-integer result exact.
            float num = float.Parse(TSingleton<SkillMgr>.S.GetValueById((int)SkillCoreData.DicountCost).ToString());
            float discount = (100 - num) / 100;
            price = price * ((int)(discount * 100)) / 100;

            // Finished once coreLvl reaches the table count.
            bool isFinish = (int)DataClassHandler<GameData>.data.coreData.coreLvl >= TDCarrierTable.count;

            bool isActived = !isFinish && PlayerInfoMgr.playerCoins >= price;
            item.btnConfirm.interactable = isActived;

            item.priceText.text = isFinish ? TDLanguageTable.Get("Max") : ("$" + BigIntToShortHelper.BigToShortString(price, BigIntToShortHelper.ShortType.ShortLine, "\n"));

            if (isFinish)
            {
                item.upgradeImage.sprite = GameExtensions.FindSprite(item.m_Loader, "GameSpritesData", "ui-XBL-button-crew3");
            }
            else
            {
                item.upgradeImage.sprite = GameExtensions.FindSprite(item.m_Loader, "GameSpritesData", "ui-XBL-button-crew1");
            }
            item.upgradeImage.SetNativeSize();
            if (isFinish)
            {
                // At the final level the button is hidden entirely, whereas the missing-entry
                // branch above only disables it.
                item.btnConfirm.gameObject.SetActive(false);
            }

        }
    }
}
