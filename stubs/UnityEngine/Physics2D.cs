// Plain stand-in for the Unity engine: 2D physics of circles, with contact messages and no collision
// response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        internal Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        private static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2));
            else ignored.Remove(Pair(layer1, layer2));
        }

        /// <summary>The first collider of a masked layer that the segment from origin touches.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float length = Vector2.Distance(direction, Vector2.zero);
            Vector2 end = length == 0 ? origin : origin + direction * (distance / length);
            // This takes the first matching collider in scene order, not the nearest one along the
            // ray as Unity does.
            var hit = EngineLoop.Components<CircleCollider2D>(EngineLoop.Objects()).FirstOrDefault(c =>
                (layerMask & 1 << c.gameObject.layer) != 0 && FromSegment(c.transform.position, origin, end) <= c.radius);
            return new RaycastHit2D { collider = hit };
        }

        /// <summary>Moves the bodies, then sends the enter messages of pairs that begin to overlap.</summary>
        internal static void Step()
        {
            var live = EngineLoop.Objects();
            foreach (var body in EngineLoop.Components<Rigidbody2D>(live))
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            var colliders = EngineLoop.Components<CircleCollider2D>(live);
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            // Every overlapping pair gets messages even when neither object has a Rigidbody2D,
            // whereas Unity needs a body on at least one; only enter messages are sent, with no
            // stay or exit ones.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && !ignored.Contains(Pair(a.gameObject.layer, b.gameObject.layer))
                        && Vector2.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                        now.Add((a, b));
                }
            var entered = now.Where(pair => !touching.Contains(pair)).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Send(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
        }

        private static (int, int) Pair(int a, int b) => (System.Math.Min(a, b), System.Math.Max(a, b));

        private static float FromSegment(Vector2 point, Vector2 start, Vector2 end)
        {
            Vector2 along = end - start;
            float squared = Vector2.Dot(along, along);
            float t = squared == 0 ? 0 : System.Math.Clamp(Vector2.Dot(point - start, along) / squared, 0, 1);
            return Vector2.Distance(point, start + along * t);
        }

        private static void Send(Collider2D receiver, string message, object argument)
        {
            foreach (var behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
                EngineLoop.Call(behaviour, message, argument);
        }
    }
}
