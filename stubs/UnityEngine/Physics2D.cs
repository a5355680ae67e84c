// Stand-in for Unity's engine 2-D physics (Physics2D, Collider2D, RaycastHit2D), written for this
// project: only point tests against axis-aligned collider areas, no simulation.
namespace UnityEngine;

// A box centred on the transform, size scaled by the absolute world scale;
// rotation is ignored.
public class Collider2D : Behaviour
{
    public Vector2 size = new Vector2(1, 1);

    internal bool OverlapPoint(Vector2 point)
    {
        Vector3 c = transform.position, s = transform.lossyScale;
        return Mathf.Abs(point.x - c.x) <= size.x * Mathf.Abs(s.x) / 2f
            && Mathf.Abs(point.y - c.y) <= size.y * Mathf.Abs(s.y) / 2f;
    }
}

public class BoxCollider2D : Collider2D { }

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    // Only the point test the scripts use (direction zero) is supported.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
    {
        if (direction != Vector2.zero) Debug.LogWarning("Physics2D.Raycast: only point tests are supported here");
        return new RaycastHit2D { collider = OverlapPoint(origin) };
    }

    // The enabled collider on an active scene object containing the point; the nearest to the
    // camera (smallest world z) wins, ties going to the latest created.
    public static Collider2D OverlapPoint(Vector2 point)
    {
        Collider2D best = null;
        float bestZ = float.PositiveInfinity;
        foreach (GameObject go in EngineHost.objects)
        {
            if (!go.InScene || !go.activeInHierarchy) continue;
            foreach (Component c in go.components)
            {
                if (!(c is Collider2D col) || !col.enabled || !col.OverlapPoint(point)) continue;
                float z = go.transform.position.z;
                if (z <= bestZ) { best = col; bestZ = z; }
            }
        }
        return best;
    }
}
