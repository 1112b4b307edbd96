/*
 * Moves a fish object with Steer2D steering: an Arrive behaviour carries it to an end point, where
 * the owning entity removes itself. Optional Flock and Evade behaviours can be added on top, and
 * the boss uses Evade to make other fish flee from it. LoadMove must run before SteerAgent or
 * EnableAutoRotate are used, since it fetches the agent.
 */
using Ixberex;
using Steer2D;
using UnityEngine;

namespace SydaTia.Game
{
    public enum InWaterMoveType
    {
        Line,
        Seeker
    }
    public class InWaterMove : BaseComponent
    {
        private GameObject m_ObjFish;
        private Arrive m_Seeker;
        private SteeringAgent m_Agent;

        public InWaterMove(GameObject obj)
        {
            m_ObjFish = obj;
        }

        public SteeringAgent SteerAgent
        {
            get { return m_Agent; }
        }

        public void LoadMove(Vector3 endPos, InWaterMoveType movetype)
        {
            if (m_ObjFish == null)
            {
                Log.e("agent no object");
                return;
            }
            m_Agent = m_ObjFish.GetComponent<SteeringAgent>();
            // No friction, so the agent keeps its speed.
            m_Agent.Friction = 0f;
            m_Seeker = m_ObjFish.AddMissingComponent<Arrive>();
            // With no slow radius the fish swims at full speed until it is within 1 unit of the
            // target.
            m_Seeker.SlowRadius = 0;
            m_Seeker.StopRadius = 1;
            m_Seeker.TargetPoint = endPos;
            m_Seeker.Init();
            // Reaching the end point removes the owning entity, which is expected to be an
            // EntityInWater.
            m_Seeker.ArriveCB = () =>
            {
                (m_Owner as EntityInWater).CallRemove();
            };
            EnableAutoRotate(true);
        }

        public void AddFlock(float radius = 1f)
        {
            if(m_ObjFish != null)
            {
                var flock = m_ObjFish.AddMissingComponent<Flock>();
                flock.Weight = 1.0f;
                flock.NeighbourRadius = radius;
                flock.AlignmentWeight = 0.5f;
            }
        }

        public void AddEvade(Fish tarFish)
        {
            if (m_ObjFish != null)
            {
                var evade = m_ObjFish.AddMissingComponent<Evade>();
                // Weight 2 lets fleeing outweigh the unit-weight arrive steering within 2 units of
                // the target.
                evade.Weight = 2.0f;
                evade.TargetAgent = tarFish.modelMove.SteerAgent;
                evade.FleeRadius = 2f;
            }
        }

        public void RemoveEvade()
        {
            if (m_ObjFish != null)
            {
                var evade = m_ObjFish.GetComponent<Evade>();
                if (evade != null)
                {
                    // Only the target is cleared, so the Evade component stays on the object for
                    // the next AddEvade.
                    evade.TargetAgent = null;
                }
            }
        }

        public void EnableAutoRotate(bool isMove)
        {
            //不要穿帮啊
            m_Agent.RotateSprite = isMove;
        }
    }
}
