// Stand-in for UnityEngine's Animator, legacy Animation and their clips (engine not available
// here): nothing is animated. The animator traces each trigger, bool and Play
// (`anim <object> trigger <name>`, `anim <object> bool <name>=<value>`, `anim <object> play <state>`)
// and keeps a current state per layer: Play(state) sets it, and so does a trigger named like one of
// the controller's clips (on layer 0). A state's length is its clip's (the clip of the same name,
// else the first clip, else 1 s). The host gives clips through the constructors
// RuntimeAnimatorController(params AnimationClip[]) and AnimationClip(name, length).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip
    {
        public string name;
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class RuntimeAnimatorController
    {
        public AnimationClip[] animationClips { get; }

        public RuntimeAnimatorController(params AnimationClip[] clips)
        {
            animationClips = clips;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; }

        internal AnimatorStateInfo(float length)
        {
            this.length = length;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>Current state name per layer (null: the default state).</summary>
        private List<string> states = new List<string>();

        public void SetTrigger(string name)
        {
            Trace.Write("anim " + gameObject.name + " trigger " + name);
            if (Clip(name) != null)
            {
                SetState(0, name);
            }
        }

        public void SetBool(string name, bool value)
        {
            Trace.Write("anim " + gameObject.name + " bool " + name + "=" + (value ? "true" : "false"));
        }

        public void Play(string stateName, int layer = -1)
        {
            Trace.Write("anim " + gameObject.name + " play " + stateName);
            SetState(layer < 0 ? 0 : layer, stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            string state = layer < states.Count ? states[layer] : null;
            AnimationClip clip = Clip(state) ?? runtimeAnimatorController?.animationClips.FirstOrDefault();
            return new AnimatorStateInfo(clip != null ? clip.length : 1);
        }

        private AnimationClip Clip(string name) =>
            runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == name);

        private void SetState(int layer, string state)
        {
            while (states.Count <= layer)
            {
                states.Add(null);
            }
            states[layer] = state;
        }
    }

    /// <summary>The legacy animation component: Play traces `anim <object> play <clip>`.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            Trace.Write("anim " + gameObject.name + " play " + clip.name);
            return true;
        }
    }
}
