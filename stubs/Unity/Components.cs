// Stand-in for the Unity engine (UnityEngine): the built-in components the game uses (physics bodies
// and box triggers, raycasts, camera, audio sources, animator, particles, textures and sprites). They
// keep their state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// Here the transform moves at once, where Unity applies MovePosition during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    /// <summary>Axis-aligned boxes: triggers after each physics step and raycasts.</summary>
    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<BoxCollider> Boxes() => Engine.Live<BoxCollider>().Where(c => c.enabled).ToList();

        // As in Unity, a pair needs a rigidbody on one side and a trigger on either to raise OnTriggerEnter on both.
        internal static void Step()
        {
            List<BoxCollider> boxes = Boxes();
            var now = new HashSet<(Collider, Collider)>();
            foreach (BoxCollider a in boxes.Where(c => c.GetComponent<Rigidbody>() != null))
            {
                foreach (BoxCollider b in boxes)
                {
                    // Only box colliders take part, and only OnTriggerEnter is sent. A pair that
                    // stops overlapping is simply dropped, where Unity would send OnTriggerExit.
                    if (b.gameObject == a.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Engine.SendAll(a.gameObject, "OnTriggerEnter", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter", a);
                }
            }
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            for (int i = 0; i < 3; i++)
                if (a.Max[i] <= b.Min[i] || b.Max[i] <= a.Min[i]) return false;
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            Vector3 dir = direction / direction.magnitude;
            foreach (BoxCollider box in Boxes().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-6f)
                    {
                        if (origin[i] < box.Min[i] || origin[i] > box.Max[i]) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (box.Min[i] - origin[i]) / dir[i], t2 = (box.Max[i] - origin[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (hit.transform == null || near < hit.distance)) hit = new RaycastHit { transform = box.transform, distance = near };
            }
            return hit.transform != null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    /// <summary>A blank placeholder clip.</summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1, volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>Stand-in only: the last clip played as a one-shot, what a listener would have heard last.</summary>
        public static AudioClip lastOneShot;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => lastOneShot = clip;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public enum TextureFormat { ARGB32 = 5 }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }

        /// <summary>
        /// Any non-empty data counts as loaded without being decoded; Unity returns false for bytes
        /// that are not a PNG or JPG image.
        /// </summary>
        public bool LoadImage(byte[] data) => data.Length > 0;
    }

    public struct Rect
    {
        /// <summary>
        /// The values are discarded here, unlike Unity's Rect, which keeps its position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// Only the texture is kept; the rect, pivot and pixels per unit are ignored.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture };
    }
}
