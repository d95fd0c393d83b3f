// Stand-in for UnityEngine animation: Animator (keeps its parameters), StateMachineBehaviour, AnimatorStateInfo, and the host's animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// Holds parameters; plays nothing. What a clip would do is given by the host: an animation event
    /// (method sent by name after N seconds) or a state behaviour, keyed by trigger or bool name.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        internal class Cue
        {
            public int key;
            public string method;
            public float seconds;
            public StateMachineBehaviour behaviour;
        }

        Dictionary<int, float> m_Params;
        internal List<Cue> m_Cues;
        internal int m_Run; // counts disables: cues started before one are dropped

        public float speed { get; set; } = 1f;

        Dictionary<int, float> Params => m_Params ??= new Dictionary<int, float>();

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (char ch in name ?? "")
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            return (int)~crc;
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { Params[id] = 1f; Enter(id); }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value)
        {
            bool was = GetBool(id);
            Params[id] = value ? 1f : 0f;
            if (value && !was) Enter(id);
        }
        public bool GetBool(int id) => Params.TryGetValue(id, out float v) && v != 0f;

        // Called by the loop (as for any Behaviour): turning an animator off resets its parameters and state.
        void OnDisable()
        {
            m_Params = null;
            m_Run++;
        }

        // A trigger or a bool turned on: the host's cues for that name start now.
        void Enter(int key)
        {
            if (m_Cues == null || !isActiveAndEnabled) return;
            foreach (Cue cue in m_Cues)
                if (cue.key == key)
                    AnimationCues.Schedule(this, cue, Time.time + (speed > 0f ? cue.seconds / speed : cue.seconds));
        }
    }

    /// <summary>Pending cues, run each frame after Update (when Unity updates animators).</summary>
    static class AnimationCues
    {
        static readonly List<(Animator animator, Animator.Cue cue, float due, int run)> s_Pending = new List<(Animator, Animator.Cue, float, int)>();

        static AnimationCues()
        {
            HostLoop.Resetting += () => s_Pending.Clear();
        }

        internal static void Schedule(Animator animator, Animator.Cue cue, float due)
        {
            s_Pending.Add((animator, cue, due, animator.m_Run));
            HostLoop.Frame -= Tick;
            HostLoop.Frame += Tick;
        }

        static void Tick()
        {
            var due = new List<(Animator animator, Animator.Cue cue, float due, int run)>();
            s_Pending.RemoveAll(p =>
            {
                if (p.animator == null || p.animator.m_Run != p.run) return true;
                if (p.due > Time.time) return false;
                due.Add(p);
                return true;
            });
            if (s_Pending.Count == 0) HostLoop.Frame -= Tick;
            foreach (var p in due)
            {
                Animator a = p.animator;
                if (a == null || a.m_Run != p.run || !a.isActiveAndEnabled) continue;
                if (p.cue.behaviour != null)
                    p.cue.behaviour.OnStateEnter(a, new AnimatorStateInfo { shortNameHash = p.cue.key }, 0);
                else
                    a.gameObject.SendMessage(p.cue.method, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static partial class HostLoop
    {
        /// <summary>
        /// What a clip's animation event would do: when the animator gets this trigger or bool set true,
        /// the method is sent by name to its GameObject after the given game seconds.
        /// </summary>
        public static void AddAnimationEvent(Animator animator, string stateOrTrigger, string method, float afterSeconds)
            => (animator.m_Cues ??= new List<Animator.Cue>()).Add(new Animator.Cue { key = Animator.StringToHash(stateOrTrigger), method = method, seconds = afterSeconds });

        /// <summary>A state behaviour of the controller: its OnStateEnter runs when the state is entered.</summary>
        public static void AddStateBehaviour(Animator animator, string stateOrTrigger, StateMachineBehaviour behaviour)
            => (animator.m_Cues ??= new List<Animator.Cue>()).Add(new Animator.Cue { key = Animator.StringToHash(stateOrTrigger), behaviour = behaviour });
    }
}
