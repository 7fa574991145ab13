// Plain stand-in for the Unity engine, not Unity: the UI text, the navigation agent and the
// post-processing profile that the game reads and writes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination on its own height, as on a flat navigation mesh.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        public bool hasPath;
        Vector3 destination;

        /// <summary>
        /// Always reports success, with no check that the point can be reached on a mesh as Unity's
        /// agent makes.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        public void Move(Vector3 offset) => transform.position += offset;

        /// <summary>
        /// Runs at full speed from the first step and stops exactly on the target, without the
        /// acceleration, stopping distance or avoidance of Unity's agent.
        /// </summary>
        internal void Step(float deltaTime)
        {
            if (!hasPath || deltaTime <= 0) return;
            Vector3 to = new Vector3(destination.x, transform.position.y, destination.z) - transform.position;
            if (to.magnitude <= speed * deltaTime)
            {
                transform.position += to;
                ResetPath();
                return;
            }
            velocity = to.normalized * speed;
            transform.rotation = Quaternion.LookRotation(to);
            transform.position += velocity * deltaTime;
        }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class FloatParameter
    {
        public float value;
    }

    public abstract class PostProcessEffectSettings { }

    public class LensDistortion : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }
    public class Vignette : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }
    public class Bloom : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }
    public class DepthOfField : PostProcessEffectSettings { public FloatParameter focusDistance = new FloatParameter(); }
    public class MotionBlur : PostProcessEffectSettings { public FloatParameter shutterAngle = new FloatParameter(); }
    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter saturation = new FloatParameter();
        public FloatParameter contrast = new FloatParameter();
    }

    public class PostProcessProfile
    {
        readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            T s = new T();
            settings.Add(s);
            return s;
        }

        public bool TryGetSettings<T>(out T outSettings) where T : PostProcessEffectSettings
        {
            outSettings = settings.OfType<T>().FirstOrDefault();
            return outSettings != null;
        }
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile = new PostProcessProfile();
    }
}
