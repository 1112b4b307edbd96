/*
 * Detail page for one archived fish: it shows the fish's sprite from the archive sprite set and
 * its localized name and description.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Ixberex;
namespace SydaTia.Game {
    public class ArchiveChoosedPage : MonoBehaviour {

        [SerializeField] Image m_FichIcon;
        [SerializeField] Text m_TitleText;
        [SerializeField] Text m_DescText;
        TDFish m_Data;

        ResLoader m_Loader;
        void Awake() {

            m_Loader = ResLoader.Allocate("ArchiveChoosedPage");


        }

        /// <summary>
        /// Uses m_Loader from Awake, so the page must have been active at least once before the
        /// first call.
        /// </summary>
        public void SetData(TDFish data) {
            m_Data = data;
            m_FichIcon.sprite = m_Loader.FindSprite("ArchiveSpritesData", m_Data.fishIcon);
            m_TitleText.text = TDLanguageTable.Get(m_Data.fishName);
            m_DescText.text = TDLanguageTable.Get(m_Data.fishDes);
        }
    }
}
