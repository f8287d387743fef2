// Stand-in for the Unity engine's built-in components and assets (UnityEngine): plain data, simple
// physics and no rendering or sound, with only the members that src/ and the start call. Not
// Unity's code.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material()
        {
        }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        // The object tagged MainCamera.
        public static Camera main
        {
            get
            {
                GameObject tagged = GameObject.FindWithTag("MainCamera");
                return ReferenceEquals(tagged, null) ? null : tagged.GetComponent<Camera>();
            }
        }
    }

    public class Renderer : Component
    {
        private Material shared;
        private bool instanced;
        public bool enabled { get; set; } = true;
        // Reading it first makes the renderer's own copy, named "<name> (Instance)".
        public Material material
        {
            get
            {
                if (!instanced && !ReferenceEquals(shared, null))
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    instanced = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                instanced = false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private readonly Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    // A free body falls and moves by its velocity until it lies on the ground (y = 0).
    public class Rigidbody : Component
    {
        private Vector3 velocity, angularVelocity;
        public bool isKinematic { get; set; }
        // One physics step (0.02 s) of the force on a body of mass 1.
        public void AddForce(Vector3 force) { velocity += force * 0.02f; }
        public void AddTorque(Vector3 torque) { angularVelocity += torque * 0.02f; }

        internal void Move(float deltaTime)
        {
            velocity.y -= 9.81f * deltaTime;
            Vector3 p = transform.position + velocity * deltaTime;
            transform.rotation = Quaternion.Euler(angularVelocity * (deltaTime * 57.29578f)) * transform.rotation;
            if (p.y < 0)
            {
                p.y = 0;
                velocity = angularVelocity = Vector3.zero;
            }
            transform.position = p;
        }
    }

    // Every collider is a box here, of its size in the object's own space around its position.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The world box around the collider: its lowest and highest corner.
        internal Vector3[] WorldBounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = min * -1;
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 local = Vector3.Scale(size * 0.5f, new Vector3((corner & 1) * 2 - 1, (corner & 2) - 1, (corner & 4) / 2 - 1));
                Vector3 p = transform.TransformPoint(local);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return new[] { min, max };
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }
}
