/*
 * One archive list cell that plays a fish's Spine animation and tints it black while the fish is
 * still locked. Clicks go back to the owning ArchivePanel, which opens the detail page.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;
namespace SydaTia.Game {
    public class ArchiveItem : IUListItemView {

        [SerializeField] SkeletonGraphic m_FishAnim;
        [SerializeField] Button m_BgButton;
        [SerializeField] Image m_DarkImage;
        [SerializeField] Image m_LightImage;

        TDFish m_data;
        ArchivePanel m_Panel;
        void Start() {
            m_BgButton.onClick.AddListener(OnClickBg);

        }

        /// <summary>
        /// Cells given null data are empty slots, so clicks on them do nothing.
        /// </summary>
        void OnClickBg() {
            if (m_data == null) {
                return;
            }
            m_Panel.ShowChooseFish(m_data);
        }

        /// <summary>
        /// Every cell loads its skeleton through the panel's shared loader. Null data hides the
        /// animation instead.
        /// </summary>
        public void SetData(ArchivePanel panel,ResLoader loader,TDFish data) {
            m_Panel = panel;
            m_data = data;
            if (m_data != null) {
                m_FishAnim.gameObject.SetActive(true);

                SkeletonDataAsset skeletonDataAsset = loader.LoadSync(data.fishBookAnimation) as SkeletonDataAsset;

                m_FishAnim.skeletonDataAsset = skeletonDataAsset;

                // Rebuilds the skeleton from the data asset just assigned, replacing whatever the
                // cell showed before.
                m_FishAnim.Initialize(true);

                // Type 3 fish get a smaller scale (0.3 instead of 0.65) and loop "fish_d". Every
                // other type loops "fish_y".
                m_FishAnim.transform.localScale = m_data.fishType == 3 ? Vector3.one * 0.3f : Vector3.one * 0.65f;
                if (m_data.fishType == 3) {
                    m_FishAnim.AnimationState.SetAnimation(0, "fish_d", true);
                } else {
                    m_FishAnim.AnimationState.SetAnimation(0, "fish_y", true);
                }

            } else {

                m_FishAnim.gameObject.SetActive(false);
            }
            UpdateUI(panel,m_data);
        }
        void UpdateUI(AbstractPanel panel, TDFish data) {
            if (data == null) {
                return;
            }
            // Unlocked fish keep their colours, and locked ones become a solid black silhouette.
            bool isCatched = GameData.data.fishData.IsFishUnlockById(m_data.id);
            if (isCatched) {

                m_FishAnim.color = new Color(1,1,1,1);
            } else {

                m_FishAnim.color = new Color(0, 0, 0, 1);
            }

        }

    }
}
