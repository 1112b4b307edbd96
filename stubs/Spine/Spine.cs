// Stand-in for the Spine runtime (namespace Spine): animation state, track entries, skeleton and
// bones without skeleton data. Every animation has one fixed length (AnimationState.Length of
// scaled time, divided by the time scales); Complete fires at its end, and at the end of each loop
// of a looping one. Any bone name and skin name is accepted.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal float m_Time;
        internal TrackEntry m_Next;

        internal TrackEntry(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackIndex = trackIndex;
            Animation = new Animation(animationName);
            Loop = loop;
            m_Time = -delay;
        }

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; private set; }

        /// <summary>The time in the animation: in the current loop for a looping one.</summary>
        public float AnimationTime
        {
            get
            {
                if (m_Time <= 0f) return 0f;
                return Loop ? m_Time % AnimationState.Length : System.Math.Min(m_Time, AnimationState.Length);
            }
        }
    }

    public class Animation
    {
        internal Animation(string name) { Name = name; }
        public string Name { get; private set; }
        public float Duration { get { return AnimationState.Length; } }
    }

    public class AnimationState
    {
        /// <summary>The one length of every animation, since the skeleton data is not here.</summary>
        internal const float Length = 1f;

        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;

        readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();

        public float TimeScale { get; set; } = 1f;

        /// <summary>Plays the animation on the track at once, dropping what was playing or queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
            return m_Tracks[trackIndex] = new TrackEntry(trackIndex, animationName, loop, 0f);
        }

        /// <summary>Queues the animation to start, after delay, when the last one on the track ends (its first loop).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
            var entry = new TrackEntry(trackIndex, animationName, loop, delay);
            var last = m_Tracks[trackIndex];
            if (last == null) { m_Tracks[trackIndex] = entry; return entry; }
            while (last.m_Next != null) last = last.m_Next;
            last.m_Next = entry;
            return entry;
        }

        public bool Apply(Skeleton skeleton) { return true; }

        internal void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                var e = m_Tracks[i];
                if (e == null) continue;
                float before = e.m_Time;
                e.m_Time += delta;
                int done = Ends(e, e.m_Time);
                for (int k = Ends(e, before); k < done && m_Tracks[i] == e; k++) Complete?.Invoke(e);
                if (m_Tracks[i] == e && e.m_Next != null && done > 0)
                {
                    m_Tracks[i] = e.m_Next;
                    e.m_Next.m_Time += e.m_Time - done * Length;
                }
            }
        }

        /// <summary>How many times the entry has reached the end of the animation by this time.</summary>
        static int Ends(TrackEntry e, float time)
        {
            int n = time <= 0f ? 0 : (int)(time / Length);
            return e.Loop ? n : System.Math.Min(n, 1);
        }
    }

    public class Skin
    {
        internal Skin(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Bone> m_Bones = new Dictionary<string, Bone>();

        public Skin Skin { get; private set; }

        public Bone FindBone(string boneName)
        {
            if (!m_Bones.TryGetValue(boneName, out var bone)) m_Bones[boneName] = bone = new Bone(boneName);
            return bone;
        }

        public void SetSkin(string skinName) { Skin = new Skin(skinName); }
        public void SetSlotsToSetupPose() { }
    }

    /// <summary>Every bone sits at its skeleton's origin.</summary>
    public class Bone
    {
        internal Bone(string name) { Name = name; }
        public string Name { get; private set; }
        public void Update() { }
    }
}
