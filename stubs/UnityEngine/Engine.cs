// Stand-in for Unity's player loop: the host resets the scene and runs it frame by frame
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // An empty world with time scale 1
        public static void reset()
        {
            objects.Clear();
            started.Clear();
            touching.Clear();
            Time.timeScale = 1;
            Input.mousePosition = default;
        }

        // One frame: Start, Update, bodies, then triggers
        public static void step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            List<MonoBehaviour> scripts = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in scripts)
            {
                if (started.Add(b)) call(b, "Start");
            }
            foreach (MonoBehaviour b in scripts)
            {
                if (b.gameObject.activeSelf && objects.Contains(b.gameObject)) call(b, "Update");
            }
            foreach (Rigidbody2D body in inScene<Rigidbody2D>())
            {
                // Bodies move only by their velocity, once a frame after Update, with no gravity,
                // unlike Unity's default dynamic Rigidbody2D, which falls and moves in fixed
                // physics steps.
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            List<Collider2D> colliders = inScene<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Boxes here ignore scale and rotation, and any overlapping pair fires on both
                    // sides with no isTrigger or Rigidbody2D needed, unlike Unity.
                    if (System.Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || System.Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    trigger(a, b);
                    trigger(b, a);
                }
            }
            touching = now;
        }

        static List<T> inScene<T>() where T : Component =>
            objects.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

        static void trigger(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList()) call(b, "OnTriggerEnter2D", other);
        }

        static void call(MonoBehaviour b, string method, params object[] args)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
