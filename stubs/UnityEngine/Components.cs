// A plain stand-in for the Unity engine: animation, sound, rendering, navigation and UI text keep
// what is set on them; nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        // Also reads a trigger, which stays set: there is no state machine to consume it.
        public bool GetBool(string name)
        {
            // An unknown name gives false here with no message; Unity also logs a warning that the
            // parameter does not exist.
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        // Sets the value at once; the scripts damp with a time of zero.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }
    }

    public class AudioSource : Component
    {
        public void Play()
        {
        }
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void Clear()
        {
            colors.Clear();
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : new Color();
        }
    }

    public class Renderer : Component
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            colors = new Dictionary<string, Color>(properties.colors);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.colors = new Dictionary<string, Color>(colors);
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }
}

namespace UnityEngine.AI
{
    // Walks its object straight toward the destination at its speed, one step a frame.
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 velocity { get; private set; }
        Vector3 destination;
        bool hasPath;

        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            // Always true here and never checks a navmesh; Unity's agent returns false when the
            // destination request fails.
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
        }

        internal void Move(float deltaTime)
        {
            Vector3 way = destination - transform.position;
            float step = speed * deltaTime;
            velocity = Vector3.zero;
            if (!hasPath || isStopped)
            {
                return;
            }
            if (way.magnitude <= step)
            {
                transform.position = destination;
                hasPath = false;
            }
            else
            {
                // Full speed in a straight line at once; Unity's agent speeds up by its
                // acceleration and paths around obstacles.
                velocity = way * (speed / way.magnitude);
                transform.position += velocity * deltaTime;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public Color color;
    }
}
