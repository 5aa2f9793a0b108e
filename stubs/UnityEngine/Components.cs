// Stand-in for Unity's built-in components and assets (not Unity): colliders and Physics.Linecast,
// Animator, renderers, Camera, audio, and plain holders for sprites, textures and materials.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide,
    }

    /// <summary>
    /// An axis-aligned box of the given size around its transform's position plus center.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get { return new Bounds(transform.position + center, size); }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest collider in the mask that the segment enters; one it starts inside is not hit.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider c in Host.Colliders())
            {
                if ((c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) || ((layerMask >> c.gameObject.layer) & 1) == 0)
                    continue;
                float t = Entry(start, end - start, c.bounds);
                if (t >= 0 && t <= 1 && t < nearest)
                {
                    nearest = t;
                    hitInfo.point = start + (end - start) * t;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        // Slab test: the fraction of the segment at which it enters the box, or -1.
        static float Entry(Vector3 origin, Vector3 dir, Bounds b)
        {
            if (b.Contains(origin))
                return -1;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            float enter = 0f, exit = 1f;
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                exit = System.Math.Min(exit, System.Math.Max(t1, t2));
            }
            return enter <= exit ? enter : -1;
        }
    }

    /// <summary>
    /// Keeps the parameters it is given.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }

        internal override void ResetClone()
        {
            base.ResetClone();
            parameters = new Dictionary<string, object>();
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material[] materials = { new Material() };

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                return Host.objects.Where(go => go.activeInHierarchy && go.CompareTag("MainCamera"))
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    /// <summary>
    /// Prints the clip it plays; isPlaying stays true until the clip's length has passed in real
    /// time, or until Stop for a looping clip.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        double playingUntil;

        public bool isPlaying
        {
            get { return Host.realTime < playingUntil; }
        }

        public void Play()
        {
            if (clip == null)
                return;
            Host.Print("sound " + clip.name + " (" + name + ")");
            playingUntil = loop ? double.MaxValue : Host.realTime + clip.length;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null)
                return;
            Host.Print("sound " + oneShot.name + " (" + name + ")");
            playingUntil = System.Math.Max(playingUntil, Host.realTime + oneShot.length);
        }

        public void Stop()
        {
            playingUntil = 0;
        }
    }
}
