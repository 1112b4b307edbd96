using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// One row of the upgrade lists; the button updaters fill it.
    /// </summary>
    public class GamingUpgradePrefab : MonoBehaviour
    {
        public ResLoader m_Loader;

        public Button btnConfirm;
        public Button btnIcon;
        public Text priceText;
        public Text levelText;
        public Slider levelSlider;
        public Image iconImage;
        public Image upgradeImage;
        public Image stageImage;
        public GameObject lockedGo;
        public GameObject unlockGo;

        public GameObject equipRoot;
        public Image equipBg;
        public Image equipIcon;
        public Text equiplevelText;
        public Text equippieceText;
        public GameObject usedGo;

        [SerializeField]
        private GameObject m_GemCost;
        [SerializeField]
        private GameObject m_CoinCost;

        /// <summary>
        /// Shows the price in gems or in coins.
        /// </summary>
        public void SetCostWithGem(bool isGem)
        {
            m_GemCost.SetActive(isGem);
            m_CoinCost.SetActive(!isGem);
        }
    }
}
