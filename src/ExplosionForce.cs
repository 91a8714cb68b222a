/*
 * On spawn, pushes each rigidbody whose collider lies within radius away from this object's
 * position once, with an upward modifier of 4.
 */
using UnityEngine;

public class ExplosionForce : MonoBehaviour {
  public float radius = 5.0F;
  public float power = 10.0F;

  void Start() {
    Vector3 explosionPos = transform.position;
    Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
    
    foreach (Collider hit in colliders) {
      if (!hit)
        continue;
      if (hit.rigidbody)
        hit.rigidbody.AddExplosionForce(power, explosionPos, radius, 4.0F);
    }
  }
} 
