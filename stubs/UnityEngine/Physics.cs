// Stand-in for the Unity engine's 2D physics queries, written from the project's calls; not the
// engine. An edge collider is the one shape.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class EdgeCollider2D : Collider2D
    {
        /// <summary>
        /// In the collider's transform's space.
        /// </summary>
        public Vector2[] points = new Vector2[0];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Every active collider on the ray within the distance, nearest first, one hit each.
        /// </summary>
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity)
        {
            direction = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // Only EdgeCollider2D shapes are tested, so other Collider2D types are never hit, and
            // there is no layer mask or depth filter like the ones Unity's overloads take.
            foreach (EdgeCollider2D collider in Object.FindObjectsOfType<EdgeCollider2D>().Where(c => c.enabled && !Engine.Doomed(c.gameObject)))
            {
                Transform t = collider.transform;
                Vector2[] world = collider.points.Select(p => (Vector2)(t.position + t.rotation * (Vector3)p)).ToArray();
                RaycastHit2D? nearest = null;
                for (int i = 0; i + 1 < world.Length; i++)
                {
                    Vector2 a = world[i], edge = world[i + 1] - world[i];
                    float cross = direction.x * edge.y - direction.y * edge.x;
                    if (System.Math.Abs(cross) < 1e-8f) { continue; }
                    Vector2 toA = a - origin;
                    float along = (toA.x * edge.y - toA.y * edge.x) / cross;
                    float onEdge = (toA.x * direction.y - toA.y * direction.x) / cross;
                    if (along < -1e-5f || along > distance || onEdge < -1e-5f || onEdge > 1 + 1e-5f) { continue; }
                    if (nearest.HasValue && nearest.Value.distance <= along) { continue; }
                    Vector2 normal = new Vector2(-edge.y, edge.x).normalized;
                    if (Vector2.Dot(normal, direction) > 0) { normal = normal * -1f; }
                    nearest = new RaycastHit2D { collider = collider, point = origin + direction * System.Math.Max(along, 0f), normal = normal, distance = System.Math.Max(along, 0f) };
                }
                if (nearest.HasValue) { hits.Add(nearest.Value); }
            }
            int count = 0;
            foreach (RaycastHit2D hit in hits.OrderBy(h => h.distance).Take(results.Length)) { results[count++] = hit; }
            return count;
        }
    }
}
