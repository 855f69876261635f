// Stand-in for the Unity engine's physics: box colliders answer raycasts as axis-aligned boxes;
// the other colliders only hold their enabled flag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class CapsuleCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        // A box that the ray starts inside is not hit, as in Unity.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 dir = direction * (1f / direction.magnitude);
            List<RaycastHit> hits = new List<RaycastHit>();
            IEnumerable<BoxCollider> boxes = Host.gameObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>());
            // This stub tests only box colliders, as boxes aligned to the world axes at the
            // object's position with no rotation, scale or centre offset; Unity tests every
            // collider in its real shape.
            foreach (BoxCollider box in boxes.Where(b => b && b.enabled))
            {
                float[] o = { origin.x, origin.y, origin.z };
                float[] d = { dir.x, dir.y, dir.z };
                Vector3 centre = box.transform.position;
                float[] c = { centre.x, centre.y, centre.z };
                float[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float low = c[axis] - half[axis], high = c[axis] + half[axis];
                    if (Math.Abs(d[axis]) < 1e-8f)
                    {
                        if (o[axis] < low || o[axis] > high)
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (low - o[axis]) / d[axis], t2 = (high - o[axis]) / d[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= maxDistance)
                    hits.Add(new RaycastHit { distance = enter, point = origin + dir * enter, collider = box });
            }
            return hits.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            // This stub only logs the pair, whereas Unity stops the two colliders from colliding.
            Debug.Log("IgnoreCollision " + collider1.gameObject.name + " / " + collider2.gameObject.name);
        }
    }
}
