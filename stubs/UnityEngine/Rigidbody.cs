// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>A body that forces push. Nothing integrates it: the forces show in velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>Pushes away from the centre (lowered by upwardsModifier), fading to nothing at radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            Vector3 d = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float dist = Vector3.Distance(transform.position, explosionPosition);
            if (dist > explosionRadius) return;
            velocity += d.normalized * explosionForce * (1f - dist / explosionRadius);
        }
    }
}
