/*
 * Fills an upgrade row for one carrier skill, chosen by id. It shows the price, slider and icon,
 * then prices the next skill level against the player's coins. The skill's config comes from the
 * skill table and its level from saved core data, where a missing record means the skill has not
 * been upgraded yet.
 */
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class CoreUpgradeUpdater : ButtonUpdater
    {
        public override void UpdateButtonUI(GamingUpgradePrefab item, UpgradeHandler handler, int id)
        {
            base.UpdateButtonUI(item, handler, id);
            // The button starts disabled and only RefreshButton enables it, so an id with no table
            // entry leaves it unpressable.
            item.btnConfirm.interactable = false;
            item.priceText.gameObject.SetActive(true);
            item.equipRoot.SetActive(false);
            item.levelSlider.gameObject.SetActive(true);
            item.iconImage.gameObject.SetActive(true);
            item.stageImage.gameObject.SetActive(false);
            item.SetCostWithGem(false);

            TDCarrierSkill data = TDCarrierSkillTable.GetData(id);
            if (data != null)
            {
                item.lockedGo.SetActive(false);
                item.unlockGo.SetActive(!item.lockedGo.activeSelf);
                item.levelText.gameObject.SetActive(!item.lockedGo.activeSelf);
                CoreEffectData coreData = DataClassHandler<GameData>.data.coreData.GetCoreEffData(data.id);
                RefreshButton(item, data, coreData);
                // With no saved record the row shows Lv.1, while the price formula is given level
                // 0.
                item.levelText.text = string.Format("Lv.{0}", coreData == null ? 1 : coreData.effLvl);
                item.iconImage.sprite = GameExtensions.FindSprite(item.m_Loader, "upgradeSpritesData", data.carrierSkillIcon);
            }
        }


        private void RefreshButton(GamingUpgradePrefab item, TDCarrierSkill conf, CoreEffectData data)
        {
            item.iconImage.material.SetFloat("_EffectAmount", 0.0f);
            // The price comes from the skill's formula at the current level, then takes the same
            // percentage discount as the carrier row, e.g. 20 off turns 500 into 500 × 80 / 100 =
            // 400.
            BigInteger price = FormulaCaculator.CalcFormulaVal(conf.formulald, data == null ? 0 : data.effLvl,
                conf.PriceFloats);
            float num = float.Parse(TSingleton<SkillMgr>.S.GetValueById((int)SkillCoreData.DicountCost).ToString());
            float discount = (100 - num) / 100;
            price = price * ((int)(discount * 100)) / 100;

            bool isFinish = false;
            if (data != null)
            {
                // A lvlLimit of zero or less means no cap, so the skill never finishes; otherwise
                // it finishes when effLvl reaches the limit, e.g. limit 10 at level 10.
                isFinish = conf.lvlLimit > 0 ? data.effLvl >= conf.lvlLimit : false;
            }

            if (isFinish)
            {
                item.btnConfirm.interactable = false;
            }
            else
            {
                // Unfinished levels can be pressed only when coins cover the discounted price.
                if (PlayerInfoMgr.playerCoins < price)
                {
                    item.btnConfirm.interactable = false;
                }
                else
                {
                    item.btnConfirm.interactable = true;
                }
            }

            // A skill that never maxes out keeps an empty slider.
            item.levelSlider.value = data == null || conf.lvlLimit <= 0 ? 0f : (float)data.effLvl / (float)conf.lvlLimit;
            item.priceText.text =
                isFinish ? TDLanguageTable.Get("Max")
                : "$" + BigIntToShortHelper.BigToShortString(price, BigIntToShortHelper.ShortType.ShortLine, "\n");

            if (isFinish)
            {
                item.upgradeImage.sprite = GameExtensions.FindSprite(item.m_Loader, "GameSpritesData", "ui-XBL-button-crew3");
            }
            else
            {
                item.upgradeImage.sprite = GameExtensions.FindSprite(item.m_Loader, "GameSpritesData", "ui-XBL-button-crew1");
            }
            item.upgradeImage.SetNativeSize();
            int value = int.Parse(conf.skillBaseVal) + (data == null ? 0 : data.effLvl) * int.Parse(conf.skillAddVal);
        }
    }
}
