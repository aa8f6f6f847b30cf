// Stand-in for the Unity engine's frame loop, which the example and the tests drive: Clear starts an
// empty scene, Frame runs one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void Clear()
        {
            objects.Clear();
            destroys.Clear();
            started.Clear();
            touching.Clear();
            Time.time = 0f;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> scripts = All<MonoBehaviour>();
            foreach (MonoBehaviour b in scripts)
            {
                if (Runs(b) && started.Add(b))
                {
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in scripts)
            {
                if (Runs(b) && started.Contains(b))
                {
                    Call(b, "Update");
                }
            }
            foreach (Animator a in All<Animator>())
            {
                if (Runs(a) && a.runtimeAnimatorController != null)
                {
                    a.normalizedTime += deltaTime / a.clipLength;
                }
            }
            List<BoxCollider> colliders = All<BoxCollider>();
            foreach (Rigidbody body in All<Rigidbody>())
            {
                BoxCollider own = body.GetComponent<BoxCollider>();
                foreach (BoxCollider other in colliders)
                {
                    if (own is null || other.gameObject == body.gameObject)
                    {
                        continue;
                    }
                    // Sent once when the boxes start to overlap.
                    if (!body.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy || !Overlap(own, other))
                    {
                        touching.Remove((own, other));
                    }
                    else if (touching.Add((own, other)))
                    {
                        body.gameObject.SendMessage("OnTriggerEnter", other);
                    }
                }
            }
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
        }

        static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        static bool Runs(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            // The boxes are compared axis-aligned at the transform positions, ignoring rotation,
            // scale and the collider's centre, all of which Unity applies.
            return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y && Math.Abs(d.z) * 2 < a.size.z + b.size.z;
        }

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            g.transform.parentTransform?.children.Remove(g.transform);
            foreach (Component c in g.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
        }

        internal static void Call(Component c, string method, object arg = null)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }
    }
}
