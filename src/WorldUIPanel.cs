/*
 * Pools and places world-space UI pieces: score texts, damage texts and health bars. OnUIInit
 * publishes the panel through the static S and creates one pool per prefab. It must therefore run
 * before any Create or Recycle call, including the recycles the text handlers trigger when their
 * tweens end. Each Create method takes an instance from its pool, parents it under the shared
 * root, binds it to the target and calls Show. Health bars are returned only through
 * RecycleHpSlider, which the caller has to invoke.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using UnityEngine.UI;
    using Ixberex;
	using DG.Tweening;

	public class WorldUIPanel : AbstractPanel
	{
		public static WorldUIPanel S;

		[SerializeField] private ScoreTextHandler m_ScoreTextHandler;
        [SerializeField] private HurtTextHandler m_HurtTextHandler;
		[SerializeField] private HPSliderHandler m_HpSliderHandler;
		[SerializeField] private Transform m_ScoreTextRoot;

		GameObjectPool m_ScoreTextPool;
		GameObjectPool m_HpSliderPool;
		GameObjectPool m_HurtTextPool;

		protected override void OnUIInit ()
		{
			S = this;
			m_ScoreTextPool = TMonoSingleton<GameObjectPoolMgr> .S.CreatePool ("ScoreTextPrefeb", m_ScoreTextHandler.gameObject, 40, 10, TSingleton<UIPoolStrategy>.S);
			m_HpSliderPool = TMonoSingleton<GameObjectPoolMgr> .S.CreatePool ("HpSlider", m_HpSliderHandler.gameObject, 10, 2, TSingleton<UIPoolStrategy>.S);
			m_HurtTextPool = TMonoSingleton<GameObjectPoolMgr> .S.CreatePool ("HurtTextPrefeb", m_HurtTextHandler.gameObject, 40, 10, TSingleton<UIPoolStrategy>.S);
		}

		public ScoreTextHandler CreateScoreText(Transform target,string score)
		{
            var handler = m_ScoreTextPool.Allocate().GetComponent<ScoreTextHandler>();
			handler.transform.SetParent(m_ScoreTextRoot);
			// Vector3 is a struct, so this copies the target's position at creation; later
			// movement of the target does not change it.
			handler.followPosition = target.position;
			handler.Show (score);
			return handler;
		}

        public HurtTextHandler CreateHurtText(Transform target,bool isStrike, string score)
		{
			var handler = m_HurtTextPool.Allocate().GetComponent<HurtTextHandler>();
			handler.transform.SetParent(m_ScoreTextRoot);
			handler.followPosition = target.position;
			handler.Show (isStrike,score);
			return handler;
		}



		public HPSliderHandler CreateHpSlider(Transform target,double maxhp)
		{
			var handler = m_HpSliderPool.Allocate().GetComponent<HPSliderHandler>();
			handler.transform.SetParent(m_ScoreTextRoot);
			// The health bar keeps the transform reference itself, unlike the texts, which copy a
			// position.
			handler.followTransform = target;
			handler.Show (maxhp);
			return handler;
		}

		public void RecycleScoreText(ScoreTextHandler score)
		{
			m_ScoreTextPool.Recycle(score.gameObject);
		}
		public void RecycleHurtText(HurtTextHandler hurt)
		{
			m_HurtTextPool.Recycle(hurt.gameObject);
		}
		public void RecycleHpSlider(HPSliderHandler hp)
		{
			m_HpSliderPool.Recycle(hp.gameObject);
		}

	}
}
