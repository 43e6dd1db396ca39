// Stand-in for Unity's plain components and assets: audio (PlayOneShot prints the clip), sprites (named
// blank placeholders), animator triggers, particles, trails, cameras, canvases, and physics bodies and
// colliders (their contacts and motion run in EngineLoop).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Components here are mostly plain fields and flags. Rigidbody and Collider supply the
    /// velocity that EngineLoop integrates and the world-space bounds it tests for contacts.
    /// </summary>
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log("[Audio] Play " + name);
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) => Debug.Log("[Audio] " + clip?.name);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();

        /// <summary>The triggers set and not yet reset (Unity's animator consumes them; here they stay).</summary>
        public IEnumerable<string> setTriggers => triggers.OrderBy(t => t);

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TrailRenderer : Component
    {
        public bool emitting;

        public void Clear() { }
    }

    public class Camera : Behaviour { }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;

        /// <summary>A force applied for one fixed step (0.02 s), falling off with distance.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 offset = transform.position - explosionPosition;
            float distance = offset.magnitude;
            if (isKinematic || distance > explosionRadius) return;
            Vector3 direction = distance > 0 ? offset / distance : Vector3.up;
            velocity += direction * (explosionForce * (1 - distance / explosionRadius) * 0.02f);
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal abstract (Vector3 min, Vector3 max) Bounds();

        internal bool Overlaps(Collider other)
        {
            (Vector3 a, Vector3 b) = Bounds();
            (Vector3 c, Vector3 d) = other.Bounds();
            // Overlap is tested on world-space axis-aligned bounds, so two rotated boxes count as
            // touching once their enclosing boxes meet, unlike Unity, which tests the actual
            // shapes.
            return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds()
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 sign = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                corners[i] = transform.TransformPoint(center + Vector3.Scale(size, sign));
            }
            return (new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z)),
                new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z)));
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }
}
