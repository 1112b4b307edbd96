/*
 * Drives a flying bird that, once hit, flies faster and drops a gem animation. Awake stores the
 * steering agent's starting maximum velocity so Init can restore it when the bird is reused. OnHit
 * speeds up the body animation, triples the agent's velocity, detaches the gem under the bird's
 * parent and subscribes to the gem's Complete event. That event fires collectedCB and puts the gem
 * back under the bird.
 */
namespace SydaTia.Game
{
    using UnityEngine;
	using Steer2D;
	using Spine;
	using Spine.Unity;

	public class BirdCtrller:MonoBehaviour
    {
		public SkeletonAnimation animBody;
		public SkeletonAnimation animGem;
		public System.Action collectedCB;
		SteeringAgent m_Agent;
		private float m_Speed;

		bool m_IsHit;
		public bool IsHit
		{
			get
			{
				return m_IsHit;
			}
		}
		void Awake()
		{
			m_Agent = gameObject.GetComponent<SteeringAgent>();
			// This base speed is what OnHit multiplies by 3 and Init restores.
			m_Speed =m_Agent.MaxVelocity;
		}

		public void Init()
		{
			m_IsHit = false;
			animBody.AnimationState.SetAnimation (0, "fly_ylp", true);
            animGem.gameObject.SetActive(false);
            animBody.timeScale = 1;
			if (m_Agent != null) {
				m_Agent.MaxVelocity = m_Speed;
			}
		}

		public void OnHit()
		{
			m_IsHit = true;
			animBody.timeScale *= 1.5f;
			animBody.AnimationState.SetAnimation (0, "fly_wlp", true);
			animGem.AnimationState.SetAnimation (0, "drop_lp", false);
			animGem.gameObject.SetActive(true);
			animGem.transform.SetParent (transform.parent);
			animGem.AnimationState.Complete += OnCompleteCheck;
			if (m_Agent != null) {
				m_Agent.MaxVelocity *= 3 ;
			}
		}

		void OnCompleteCheck(TrackEntry entry)
		{
			// Unsubscribing first means each OnHit yields one callback, even though Init and OnHit
			// may run many times on a reused bird.
			animGem.AnimationState.Complete -= OnCompleteCheck;
			if (collectedCB != null) {
				collectedCB.Invoke();
			}
			animGem.transform.SetParent (transform);
		}
    }
}
