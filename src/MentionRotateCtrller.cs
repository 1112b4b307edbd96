/*
 * Each time the object is enabled, it pops in with a one-second elastic scale from zero. After
 * that it spins about Z at speed degrees per second. Disabling stops the spin and kills pending
 * tweens.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using DG.Tweening;

    public class MentionRotateCtrller : MonoBehaviour
    {
        public float speed = 0;
        bool m_Activate = false;

        void OnEnable() 
        {
            m_Activate = false;
            transform.localScale = Vector3.zero;
            // Killing earlier tweens keeps a quick re-enable from running two scale tweens at
            // once.
            transform.DOKill();
            transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic).OnComplete(() =>
            {
                m_Activate = true;
            });
        }

        void Update()
        {
            if (m_Activate)
                transform.localEulerAngles += Time.deltaTime * new Vector3(0, 0, speed);
        }

        void OnDisable()
        {
            m_Activate = false;
            transform.DOKill();
        }

    }
}
