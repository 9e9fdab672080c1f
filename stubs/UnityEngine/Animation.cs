// Stand-in for the Unity engine's animation (UnityEngine): the Animator keeps its parameters and
// runs a controller's states as time passes (normalizedTime, StateMachineBehaviours, clip events
// sent to its object, any-state transitions on a trigger, bool or int, the next state when a clip
// ends). The host builds the controller as the asset held it. The legacy Animation keeps its states.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum HumanBodyBones { Hips = 0, Spine = 7, Chest = 8, Neck = 9, Head = 10, LeftHand = 17, RightHand = 18 }

    /// <summary>One state of a controller: its clip length, loop, behaviours and clip events.</summary>
    public partial class AnimatorState
    {
        public string name; public float length = 1; public bool loop; public string next;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<(float normalizedTime, string method, object arg)> events = new List<(float, string, object)>();
    }
    public partial class RuntimeAnimatorController : Object
    {
        public string defaultState;
        public Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();
        /// <summary>Any-state transitions: when the parameter is set (trigger, true bool or non-zero int), go to the state.</summary>
        public List<(string parameter, string state)> transitions = new List<(string, string)>();
        public AnimatorState AddState(string name, float length = 1, bool loop = true, string next = null)
        {
            var s = new AnimatorState { name = name, length = length, loop = loop, next = next };
            states[name] = s;
            if (defaultState == null) defaultState = name;
            return s;
        }
    }

    public partial struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        /// <summary>
        /// Always 1 in this stub, unlike Unity, where it gives the state's own speed multiplier as
        /// set on the controller.
        /// </summary>
        public float speed => 1;
        public bool loop { get; internal set; }
        public bool IsName(string n) => name == n || n.EndsWith("." + name);
    }

    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        public bool applyRootMotion;
        string current; float time; AnimatorState state;
        readonly Dictionary<AvatarIKGoal, (Vector3 pos, Quaternion rot, float pw, float rw)> ik = new Dictionary<AvatarIKGoal, (Vector3, Quaternion, float, float)>();

        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// The damped overload stores the value at once and ignores dampTime and deltaTime, unlike
        /// Unity, which moves the parameter toward the value over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => parameters[name] = value;
        public void SetInteger(string name, int value) { parameters[name] = value; if (value != 0) Transition(name); }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetBool(string name, bool value) { parameters[name] = value; if (value) Transition(name); }
        public void SetTrigger(string name) { triggers.Add(name); Transition(name); }

        void Transition(string parameter)
        {
            var c = runtimeAnimatorController;
            if (c == null) return;
            foreach (var (p, s) in c.transitions)
                if (p == parameter && s != current) { triggers.Remove(parameter); Play(s); return; }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            EnsureState();
            return Info();
        }
        AnimatorStateInfo Info() => new AnimatorStateInfo { name = current, normalizedTime = state == null ? time : time / state.length, length = state?.length ?? 1, loop = state?.loop ?? true };
        void EnsureState()
        {
            if (current == null && runtimeAnimatorController?.defaultState != null) Enter(runtimeAnimatorController.defaultState);
        }
        public void Play(string stateName) => Play(stateName, -1, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            EnsureState();
            if (current != null && state != null)
                foreach (var b in state.behaviours) b.OnStateExit(this, Info(), 0);
            Enter(stateName);
            if (state != null) time = normalizedTime * state.length;
        }
        /// <summary>
        /// Does nothing in this stub; in Unity it stops the Animator's playback mode so that the
        /// avatar is driven by game logic again.
        /// </summary>
        public void StopPlayback() { }
        /// <summary>
        /// Every CrossFade overload switches state at once with no blend, ignoring
        /// transitionDuration, unlike Unity, which blends from the current state over that
        /// duration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName);
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) => Play(stateName, layer, normalizedTime);
        void Enter(string stateName)
        {
            current = stateName; time = 0;
            state = null;
            runtimeAnimatorController?.states.TryGetValue(stateName, out state);
            if (state != null) foreach (var b in state.behaviours) b.OnStateEnter(this, Info(), 0);
        }

        /// <summary>Advances the current state; called by the engine after Update.</summary>
        internal void Tick(float dt)
        {
            EnsureState();
            if (state == null) { time += dt * speed; return; }
            float before = time / state.length;
            time += dt * speed;
            float after = time / state.length;
            var s = state;
            foreach (var e in s.events)
            {
                float ev = e.normalizedTime;
                bool passed = s.loop ? Math.Floor(after - ev) > Math.Floor(before - ev) || (before == 0 && ev == 0)
                                     : before <= ev && after > ev || (before == 0 && ev == 0 && after > 0);
                if (passed) gameObject.SendMessage(e.method, e.arg, SendMessageOptions.DontRequireReceiver);
                if (state != s) return;
            }
            foreach (var b in s.behaviours.ToArray()) b.OnStateUpdate(this, Info(), 0);
            if (state == s && !s.loop && after >= 1 && s.next != null) Play(s.next);
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 p) { ik.TryGetValue(goal, out var v); v.pos = p; ik[goal] = v; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion r) { ik.TryGetValue(goal, out var v); v.rot = r; ik[goal] = v; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float w) { ik.TryGetValue(goal, out var v); v.pw = w; ik[goal] = v; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float w) { ik.TryGetValue(goal, out var v); v.rw = w; ik[goal] = v; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ik.TryGetValue(goal, out var v) ? v.pos : Vector3.zero;
        /// <summary>The bone object that the scene puts under the animator, named after the bone; null without one.</summary>
        public Transform GetBoneTransform(HumanBodyBones bone) => GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == bone.ToString());
    }

    public partial class AnimationState
    {
        public string name; public float speed = 1, time, length = 1;
        public bool enabled;
        public float normalizedTime { get => time / length; set => time = value * length; }
    }
    public partial class Animation : Behaviour, IEnumerable
    {
        public readonly List<AnimationState> states = new List<AnimationState>();
        public bool isPlaying => states.Any(s => s.enabled && s.time < s.length);
        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public IEnumerator GetEnumerator() => states.GetEnumerator();
        public bool Play() { var s = states.FirstOrDefault(); return s != null && Start(s); }
        public bool Play(string name) { var s = this[name]; return s != null && Start(s); }
        bool Start(AnimationState s) { foreach (var o in states) o.enabled = false; s.enabled = true; s.time = 0; return true; }
        public void Stop() { foreach (var s in states) s.enabled = false; }
        void Update() { foreach (var s in states) if (s.enabled) s.time += Time.deltaTime * s.speed; }
    }
}
