// Stand-in for the Steer2D steering library (namespace Steer2D), with the project's own additions
// to Arrive (Init and ArriveCB). Each frame in its Update an agent sums the enabled behaviours on its
// object (GetVelocity() * Weight), then: velocity += sum / Mass; velocity -= velocity * Friction;
// |velocity| <= MaxVelocity; position += velocity * deltaTime; with RotateSprite the z rotation
// follows the velocity.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steer2D
{
    public class SteeringAgent : MonoBehaviour
    {
        /// <summary>The enabled agents, for Flock.</summary>
        internal static readonly List<SteeringAgent> s_Agents = new List<SteeringAgent>();

        public float MaxVelocity = 1f;
        public float Mass = 1f;
        public float Friction = 0f;
        public bool RotateSprite;

        public Vector2 CurrentVelocity { get; private set; }

        void OnEnable() { s_Agents.Add(this); }
        void OnDisable() { s_Agents.Remove(this); }

        void Update()
        {
            Vector2 acceleration = Vector2.zero;
            foreach (var b in GetComponentsInChildren<SteeringBehaviour>())
                if (b.gameObject == gameObject && b.enabled) acceleration += b.GetVelocity() * b.Weight;
            Vector2 v = CurrentVelocity + acceleration / Mass;
            v -= v * Friction;
            if (v.magnitude > MaxVelocity) v = v.normalized * MaxVelocity;
            CurrentVelocity = v;
            transform.position += new Vector3(v.x, v.y, 0f) * Time.deltaTime;
            if (RotateSprite && v.magnitude > 1e-4f)
            {
                var angles = transform.eulerAngles;
                angles.z = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
                transform.eulerAngles = angles;
            }
        }
    }

    public abstract class SteeringBehaviour : MonoBehaviour
    {
        public float Weight = 1f;
        SteeringAgent m_Agent;

        protected SteeringAgent Agent
        {
            get
            {
                if (m_Agent == null) m_Agent = GetComponent<SteeringAgent>();
                return m_Agent;
            }
        }

        /// <summary>The steering force: the velocity wanted minus the current one.</summary>
        public abstract Vector2 GetVelocity();
    }

    /// <summary>Steers to TargetPoint, slowing inside SlowRadius and stopping inside StopRadius.</summary>
    public class Arrive : SteeringBehaviour
    {
        public Vector2 TargetPoint;
        public float SlowRadius = 1f;
        public float StopRadius = 0.2f;
        /// <summary>Called once, when the agent first comes within StopRadius of the target.</summary>
        public Action ArriveCB;
        bool m_Arrived;

        /// <summary>Forgets the arrival, for an agent reused from a pool.</summary>
        public void Init() { m_Arrived = false; }

        public override Vector2 GetVelocity()
        {
            Vector2 toTarget = TargetPoint - (Vector2)transform.position;
            float distance = toTarget.magnitude;
            if (distance <= StopRadius)
            {
                if (!m_Arrived)
                {
                    m_Arrived = true;
                    ArriveCB?.Invoke();
                }
                return -Agent.CurrentVelocity;
            }
            float speed = Agent.MaxVelocity;
            if (distance < SlowRadius) speed *= (distance - StopRadius) / (SlowRadius - StopRadius);
            return toTarget.normalized * speed - Agent.CurrentVelocity;
        }
    }

    /// <summary>Flees from where TargetAgent is heading while it is within FleeRadius; null: inactive.</summary>
    public class Evade : SteeringBehaviour
    {
        public float FleeRadius = 1f;
        public SteeringAgent TargetAgent { get; set; }

        public override Vector2 GetVelocity()
        {
            if (TargetAgent == null) return Vector2.zero;
            Vector2 away = (Vector2)transform.position - (Vector2)TargetAgent.transform.position;
            float distance = away.magnitude;
            if (distance > FleeRadius) return Vector2.zero;
            float ahead = distance / Mathf.Max(Agent.MaxVelocity, 1e-4f);
            Vector2 flee = (Vector2)transform.position - ((Vector2)TargetAgent.transform.position + TargetAgent.CurrentVelocity * ahead);
            return flee.normalized * Agent.MaxVelocity - Agent.CurrentVelocity;
        }
    }

    /// <summary>Keeps with the agents within NeighbourRadius: their heading (AlignmentWeight), their centre, and apart.</summary>
    public class Flock : SteeringBehaviour
    {
        public float NeighbourRadius = 1f;
        public float AlignmentWeight = 1f;

        public override Vector2 GetVelocity()
        {
            Vector2 here = transform.position, heading = Vector2.zero, centre = Vector2.zero, apart = Vector2.zero;
            int n = 0;
            foreach (var other in SteeringAgent.s_Agents)
            {
                if (other == Agent) continue;
                Vector2 offset = (Vector2)other.transform.position - here;
                float distance = offset.magnitude;
                if (distance > NeighbourRadius) continue;
                n++;
                heading += other.CurrentVelocity;
                centre += (Vector2)other.transform.position;
                if (distance > 1e-4f) apart -= offset / (distance * distance);
            }
            if (n == 0) return Vector2.zero;
            Vector2 cohesion = (centre / n - here).normalized * Agent.MaxVelocity - Agent.CurrentVelocity;
            Vector2 alignment = heading / n - Agent.CurrentVelocity;
            return alignment * AlignmentWeight + cohesion + apart;
        }
    }
}
