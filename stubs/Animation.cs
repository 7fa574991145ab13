// Plain stand-in for the Unity engine, not Unity: an animator that runs the states of a controller
// that the host sets up as the asset would be.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class StateMachineBehaviour
    {
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // At time seconds into its state, calls the function on the object's scripts, or, with a value,
    // sets the field of that name as an animated property.
    public class AnimationEvent
    {
        public float time;
        public string function;
        public object value;
    }

    public class AnimatorState
    {
        public string name;
        public float length = 1;
        public string next;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    // The first state is the default one; SetTrigger(name) enters the state of that name.
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public bool IsName(string stateName) => name == stateName;
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        AnimatorState state;
        float stateTime;
        public float speed = 1;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; Enter(value?.states.FirstOrDefault()); }
        }

        void Enter(AnimatorState s)
        {
            state = s;
            stateTime = 0;
        }

        public void SetTrigger(string name)
        {
            AnimatorState s = controller?.states.Find(x => x.name == name);
            if (s != null && s != state) Enter(s);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { name = state?.name, normalizedTime = state == null ? 0 : stateTime / state.length };

        internal void Step(float deltaTime)
        {
            if (state == null) return;
            AnimatorState current = state;
            float from = stateTime;
            stateTime += deltaTime * speed;
            foreach (AnimationEvent e in current.events.Where(e => e.time > from && e.time <= stateTime))
            {
                if (e.value == null) Engine.SendMessage(gameObject, e.function);
                else foreach (var m in gameObject.components.OfType<MonoBehaviour>()) Engine.Field(m, e.function)?.SetValue(m, e.value);
            }
            if (state == current && current.next != null && stateTime >= current.length)
                Enter(controller.states.Find(x => x.name == current.next));
            foreach (var b in state.behaviours.ToList()) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
        }
    }
}
