// Stands in for the studio SDK's geometry helpers of WJUtils (point in polygon, closest point on a segment, screen
// point hit tests through the physics stand-in, a sine, the signed angle between two directions).
using UnityEngine;

public static partial class WJUtils
{
    // Even-odd rule: a point is inside when a ray from it crosses the outline an odd number of times.
    public static bool IsPointInPoly(Vector2 point, Vector2[] poly)
    {
        bool inside = false;
        for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            if ((poly[i].y > point.y) != (poly[j].y > point.y) &&
                point.x < (poly[j].x - poly[i].x) * (point.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                inside = !inside;
        return inside;
    }

    // The point of segment a-b nearest to point, and its distance from point.
    public static void ClosestPointOnLine(Vector2 a, Vector2 b, Vector2 point, out Vector2 closest, out float distance)
    {
        Vector2 ab = b - a;
        float len2 = Vector2.Dot(ab, ab);
        float t = len2 > 0 ? Mathf.Clamp01(Vector2.Dot(point - a, ab) / len2) : 0f;
        closest = a + ab * t;
        distance = (point - closest).magnitude;
    }

    // Whether the ray through a screen point of Camera.main hits the object's collider; throughOthers lets the
    // object count when other colliders lie in front of it.
    public static bool IsScreenPointHitGameObject(Vector2 screenPoint, GameObject go, bool throughOthers)
    {
        return IsScreenPointHitGameObject(screenPoint, go, Camera.main, out RaycastHit hit, throughOthers);
    }

    public static bool IsScreenPointHitGameObject(Vector3 screenPoint, GameObject go, Camera camera, out RaycastHit hit, bool throughOthers)
    {
        hit = default;
        if (go == null || camera == null) return false;
        RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(screenPoint));
        for (int i = 0; i < hits.Length && (throughOthers || i == 0); i++)
            if (hits[i].collider.gameObject == go)
            {
                hit = hits[i];
                return true;
            }
        return false;
    }

    public static float HighPerformanceSin(float radians) => Mathf.Sin(radians);

    // Signed angle in degrees from one direction to the other about the world up axis (positive when turning the
    // first toward the second is clockwise seen from above, as a positive Euler y turns).
    public static float CalcIncludedAngle(Vector3 from, Vector3 to)
    {
        float angle = Vector3.Angle(from, to);
        return Vector3.Cross(from, to).y < 0 ? -angle : angle;
    }
}
