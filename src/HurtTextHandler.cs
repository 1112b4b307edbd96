/*
 * Floating damage text that fades in, rises 40 units, fades out and then returns itself to
 * WorldUIPanel's hurt-text pool.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using Ixberex;

    public class HurtTextHandler : WorldUIBindPos
	{
		[SerializeField] private Text m_Text;

		public void Show(bool isStrike,string hurt)
		{
			m_Text.text = hurt;
			// Red marks a strike and white a normal hit; both start at alpha 0 so the fade that
			// follows starts from invisible.
			m_Text.color = isStrike ? new Color (1, 0, 0, 0) : new Color (1, 1, 1, 0);
			m_Text.DOFade (1, 0.2f);
			DOTween.Sequence().Append(transform.DOBlendableLocalMoveBy(new Vector3(0f,40f,0f),0.3f).SetEase(Ease.InOutBack)).
                                            Append(m_Text.DOFade(0, 0.5f).SetDelay(0.2f).SetEase(Ease.Linear)).OnComplete (() => {
												WorldUIPanel.S.RecycleHurtText(this);
											});
		}

    }
}
