/*
 * Shows one wheel segment's reward and keeps its table entry for later reading. SetReward sets the
 * background from the entry's hex colour, the reward icon at native size shrunk to 0.3, and the
 * count as x followed by the number. data must not be null, and GetData returns null until
 * SetReward runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class WheelNode : MonoBehaviour
    {
        [SerializeField]
        private Text m_RewardText;

        [SerializeField]
        private Image m_RewardImage;

        [SerializeField]
        private Image m_BgImage;

        private TDSpin m_Data;

        public TDSpin GetData()
        {
            return m_Data;
        }

        public void SetReward(ResLoader loader, TDSpin data)
        {
            m_Data = data;
            m_BgImage.color = GameExtensions.HexToColor(m_Data.color, false);
            m_RewardImage.sprite = GameExtensions.FindSprite(loader, "GameSpritesData", m_Data.SignReward.rewardIcon);
            m_RewardImage.SetNativeSize();
            m_RewardImage.transform.localScale = 0.3f * Vector3.one;
            m_RewardText.text = string.Format("x{0}", m_Data.SignReward.rewardNum);
        }
    }
}
