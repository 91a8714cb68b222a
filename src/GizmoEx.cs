using UnityEngine;

/// <summary>
/// Flat editor shapes on the ground plane, drawn with Gizmos lines in the current Gizmos colour.
/// </summary>
public static class GizmoEx
{
    public enum Direction { Left, Right }

    /// <summary>
    /// An arrowhead centred on the position, pointing along x.
    /// </summary>
    public static void Triangle(Direction direction, Vector3 position, Vector3 size)
    {
        float sign = direction == Direction.Right ? 1f : -1f;
        Vector3 tip = position + new Vector3(sign * size.x * 0.5f, 0f, 0f);
        Vector3 a = position + new Vector3(-sign * size.x * 0.5f, 0f, size.z * 0.5f);
        Vector3 b = position + new Vector3(-sign * size.x * 0.5f, 0f, -size.z * 0.5f);
        Gizmos.DrawLine(tip, a);
        Gizmos.DrawLine(a, b);
        Gizmos.DrawLine(b, tip);
    }

    /// <summary>
    /// A 20-sided ellipse filling a size.x by size.z cell around the position.
    /// </summary>
    public static void Circle20(Vector3 position, Vector3 size)
    {
        Vector3 last = position + new Vector3(size.x * 0.5f, 0f, 0f);
        for (int i = 1; i <= 20; i++)
        {
            float angle = i * Mathf.PI * 2f / 20f;
            Vector3 next = position + new Vector3(Mathf.Cos(angle) * size.x * 0.5f, 0f, Mathf.Sin(angle) * size.z * 0.5f);
            Gizmos.DrawLine(last, next);
            last = next;
        }
    }
}
