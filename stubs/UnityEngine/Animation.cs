// Stands in for Unity's legacy Animation: clips held by name as AnimationStates whose time advances by speed after
// Update (WrapMode.Once stops and rewinds at the clip's end; Loop keeps counting). CrossFade switches at once.
// Also the plain holders ParticleEmitter, AudioClip.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public partial class AnimationClip : Object
    {
        // Seconds; the host sets it when it builds a clip.
        public float length { get; set; } = 1f;
    }

    [System.Serializable]
    public partial class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length => clip != null ? clip.length : 0f;

        public static implicit operator bool(AnimationState state) => state != null;

        internal void Advance(float dt)
        {
            if (!enabled) return;
            time += dt * speed;
            if (wrapMode != WrapMode.Loop && time >= length) { enabled = false; time = 0f; }
        }
    }

    public partial class Animation : Behaviour
    {
        List<AnimationState> mStates = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying => mStates.Exists(s => s.enabled);

        public AnimationState this[string name] => mStates.Find(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            mStates.RemoveAll(s => s.name == newName);
            mStates.Add(new AnimationState { name = newName, clip = clip });
        }

        public bool Play() => clip != null && Play(mStates.Find(s => s.clip == clip)?.name);

        public bool Play(string animation)
        {
            AnimationState state = animation == null ? null : this[animation];
            if (state == null) return false;
            // Every other state stops and rewinds here, since this stub has no layers. Unity's
            // Play by default stops only the states on the same layer.
            foreach (AnimationState s in mStates)
                if (s != state) { s.enabled = false; s.time = 0f; }
            state.enabled = true;
            return true;
        }

        /// <summary>
        /// The fadeLength is ignored and the switch happens at once. Unity instead blends the two
        /// clips' weights over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => Play(animation);

        public void Stop()
        {
            foreach (AnimationState s in mStates) { s.enabled = false; s.time = 0f; }
        }

        public bool IsPlaying(string name) => this[name] is AnimationState s && s.enabled;

        internal static void AdvanceAll()
        {
            foreach (Animation a in new List<Animation>(StandIn.AllLive<Animation>()))
                if (a != null && a.enabled && a.gameObject.activeInHierarchy)
                    foreach (AnimationState s in a.mStates) s.Advance(Time.deltaTime);
        }
    }

    public partial class ParticleEmitter : Component
    {
        public bool emit;
    }

    public partial class AudioClip : Object { }
}
