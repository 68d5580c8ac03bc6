// Stand-in for Unity's built-in components: cameras, renderers, audio and 2D trigger physics (state only, no rendering or sound).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                return Engine.s_Objects.Where(go => go.CompareTag("MainCamera") && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        Vector3 viewSize { get { return new Vector3(2f * orthographicSize * aspect, 2f * orthographicSize, 1f); } }

        /// <summary>
        /// This always maps through an orthographic view box centred on the camera position,
        /// ignoring the orthographic flag and the camera's rotation. Unity projects in perspective
        /// when orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * viewSize.x, c.y + (p.y / Screen.height - 0.5f) * viewSize.y, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(((p.x - c.x) / viewSize.x + 0.5f) * Screen.width, ((p.y - c.y) / viewSize.y + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class Renderer : Behaviour
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop, whereas Unity
        /// clears it when the clip ends. With no clip, Play leaves it false.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal bool live { get { return isActiveAndEnabled; } }
        internal Vector3 center { get { return transform.TransformPoint(offset); } }

        // Half extents and rotation of the collider in world space; a circle has x == y == radius and no box.
        internal virtual Vector3 extents { get { return Vector3.zero; } }
        internal virtual bool isBox { get { return false; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector3 extents
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Vector3(r, r, 0);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool isBox { get { return true; } }

        internal override Vector3 extents
        {
            get
            {
                var s = transform.lossyScale;
                return new Vector3(size.x * Mathf.Abs(s.x) / 2f, size.y * Mathf.Abs(s.y) / 2f, 0);
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static Dictionary<(int, int), (Collider2D, Collider2D)> s_Contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Engine.s_Colliders.Where(c => c.live && Overlap(c, point, radius)).ToArray();
        }

        /// <summary>
        /// The sweep is approximated by overlap tests at steps + 1 centres. For example, distance 3
        /// and radius 1 give steps 7 and centres at 0, 3/7, up to 3. Hits carry only the collider,
        /// while Unity also fills point, normal and distance.
        /// </summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            var dir = direction.normalized;
            int steps = Mathf.Max(1, (int)(distance / (radius / 2f)) + 1);
            var hits = new List<Collider2D>();
            for (int i = 0; i <= steps; i++)
            {
                hits.AddRange(OverlapCircleAll(origin + dir * (distance * i / steps), radius).Except(hits));
            }
            return hits.Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        static bool Overlap(Collider2D c, Vector3 point, float radius)
        {
            var e = c.extents;
            if (!c.isBox)
            {
                return (point - c.center).magnitude < e.x + radius;
            }
            var local = Transform.Rotate(point - c.center, -c.transform.eulerAngles.z);
            var nearest = new Vector3(Mathf.Clamp(local.x, -e.x, e.x), Mathf.Clamp(local.y, -e.y, e.y), 0);
            return (local - nearest).magnitude < radius;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (!a.isBox)
            {
                return Overlap(b, a.center, a.extents.x);
            }
            if (!b.isBox)
            {
                return Overlap(a, b.center, b.extents.x);
            }
            var ca = Corners(a);
            var cb = Corners(b);
            foreach (var c in new[] { a, b })
            {
                float rot = c.transform.eulerAngles.z;
                foreach (var axis in new[] { Transform.Rotate(Vector3.right, rot), Transform.Rotate(Vector3.up, rot) })
                {
                    float minA = ca.Min(p => Vector3.Dot(p, axis)), maxA = ca.Max(p => Vector3.Dot(p, axis));
                    float minB = cb.Min(p => Vector3.Dot(p, axis)), maxB = cb.Max(p => Vector3.Dot(p, axis));
                    if (maxA < minB || maxB < minA)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        static Vector3[] Corners(Collider2D c)
        {
            var e = c.extents;
            float rot = c.transform.eulerAngles.z;
            return new[] { new Vector3(e.x, e.y), new Vector3(-e.x, e.y), new Vector3(-e.x, -e.y), new Vector3(e.x, -e.y) }
                .Select(p => c.center + Transform.Rotate(p, rot)).ToArray();
        }

        // After each fixed step: trigger enter/stay/exit for every overlapping pair, at least one a trigger.
        internal static void Step()
        {
            var cols = Engine.s_Colliders.Where(c => c.live).OrderBy(c => c.m_Id).ToArray();
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
            {
                for (int j = i + 1; j < cols.Length; j++)
                {
                    var a = cols[i];
                    var b = cols[j];
                    // Any overlapping pair with a trigger reports here. Unity also requires a
                    // Rigidbody2D on at least one of the two.
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && Overlap(a, b))
                    {
                        now[(a.m_Id, b.m_Id)] = (a, b);
                    }
                }
            }
            var before = s_Contacts;
            s_Contacts = now;
            foreach (var pair in now)
            {
                string message = before.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Deliver(pair.Value.Item1, pair.Value.Item2, message);
                Deliver(pair.Value.Item2, pair.Value.Item1, message);
            }
            foreach (var pair in before.Where(p => !now.ContainsKey(p.Key)).ToArray())
            {
                Deliver(pair.Value.Item1, pair.Value.Item2, "OnTriggerExit2D");
                Deliver(pair.Value.Item2, pair.Value.Item1, "OnTriggerExit2D");
            }
        }

        static void Deliver(Collider2D receiver, Collider2D other, string message)
        {
            bool exit = message == "OnTriggerExit2D";
            if (!receiver.live || !exit && !other.live)
            {
                return;
            }
            foreach (var mb in receiver.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (receiver.live && (exit || other.live))
                {
                    Engine.Send(mb, message, other);
                }
            }
        }
    }
}
