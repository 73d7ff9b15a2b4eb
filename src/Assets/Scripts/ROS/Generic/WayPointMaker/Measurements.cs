using UnityEngine;

public static class Measurements
{
    public static float Distance3D(Vector3 from, Vector3 to)
    {
        return Vector3.Distance(from, to);
    }

    // Signed degrees from 'from' to 'to' seen along the axis (both flattened onto its plane): positive turns right
    public static float AngleWithDirection(Vector3 from, Vector3 to, Vector3 axis)
    {
        return VectorHelper.Angle(Vector3.Exclude(axis, from), Vector3.Exclude(axis, to), axis);
    }

    public static bool IsInFieldOfVision(Vector3 eye, Vector3 target, Vector3 heading, float halfAngle)
    {
        return Vector3.Angle(heading, target - eye) <= halfAngle;
    }
}
