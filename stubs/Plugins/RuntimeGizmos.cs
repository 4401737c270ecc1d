// Stand-in for the RuntimeGizmos helpers (Geometry, ExtensionsVector3); written for this project, no vendor code.
using UnityEngine;

public static class Geometry
{
    // Where the line through point in direction meets the plane; Vector3.zero when they are parallel.
    public static Vector3 LinePlaneIntersect(Vector3 linePoint, Vector3 lineDirection, Vector3 planePoint, Vector3 planeNormal)
    {
        float denom = Vector3.Dot(lineDirection, planeNormal);
        if (Mathf.Abs(denom) < 0.0001f) return Vector3.zero;
        float distance = Vector3.Dot(planePoint - linePoint, planeNormal) / denom;
        return linePoint + lineDirection * distance;
    }
}

public static class ExtensionsVector3
{
    public static float MagnitudeInDirection(Vector3 vector, Vector3 direction)
    {
        return Vector3.Dot(vector, direction.normalized);
    }

    public static Vector3 Abs(Vector3 vector)
    {
        return new Vector3(Mathf.Abs(vector.x), Mathf.Abs(vector.y), Mathf.Abs(vector.z));
    }
}
