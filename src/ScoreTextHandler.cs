/*
 * Floating score text that fades in, rises 40 units, fades out and then hands itself back to
 * WorldUIPanel's score-text pool.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using Ixberex;

    public class ScoreTextHandler : WorldUIBindPos
	{
		[SerializeField] private Text m_Text;

		public void Show(string score)
		{
			// Example: a score of "50" displays as "$ 50".
			m_Text.text ="$ "+score.ToString();
			m_Text.color = new Color (1, 1, 1, 0);
            m_Text.DOFade (1, 0.2f);
		    DOTween.Sequence().Append(transform.DOBlendableLocalMoveBy(new Vector3(0f,40f,0f),0.3f).SetEase(Ease.InOutBack)).
                                            Append(m_Text.DOFade(0, 0.5f).SetDelay(0.2f).SetEase(Ease.Linear)).OnComplete (() => {
                                                WorldUIPanel.S.RecycleScoreText(this);
                                            });
		}

    }
}
