// Stand-in for part of the Unity engine, written for this project.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Scene queries over the colliders of active objects.</summary>
    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var hits = new List<Collider>();
            foreach (GameObject g in Host.Objects.ToList())
                if (g.activeInHierarchy)
                    hits.AddRange(g.components.OfType<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius));
            return hits.ToArray();
        }
    }
}
