using UnityEngine;

/// <summary>
/// Keeps the object turned the way the main camera looks, so a world-space panel faces the viewer.
/// </summary>
public class FaceObject : MonoBehaviour
{
    void LateUpdate()
    {
        transform.rotation = Camera.main.transform.rotation;
    }
}
