/*
 * Tests points against a sector by dropping Y. A point is inside when its flat distance is within
 * Radius and its flat direction is within half of Angle from Forward.
 */
using UnityEngine;

/// <summary>
/// XZ平面上の扇形。中心、半径、正面方向、開き角 (度、全体) で表す
/// </summary>
public class CircularSector
{
    public Vector3 Center;
    public float Radius;
    public Vector3 Forward;
    public float Angle;

    public CircularSector(Vector3 center, float radius, Vector3 forward, float angleDeg)
    {
        Center = center;
        Radius = radius;
        Forward = forward;
        Angle = angleDeg;
    }

    /// <summary>
    /// 半径以内で、正面から Angle/2 以内にあるか
    /// </summary>
    public static bool IsInArea(CircularSector sector, Vector3 point)
    {
        var toPoint = new Vector3(point.x - sector.Center.x, 0f, point.z - sector.Center.z);
        if (toPoint.magnitude > sector.Radius)
        {
            return false;
        }
        // A point on the centre has no direction, so it counts as inside rather than being tested
        // against an angle.
        if (toPoint.sqrMagnitude < 1e-8f)
        {
            return true;
        }
        var forward = new Vector3(sector.Forward.x, 0f, sector.Forward.z);
        // Angle is the full opening, so it is halved. With Angle 90, directions up to 45° on
        // either side of Forward pass.
        return Vector3.Angle(forward, toPoint) <= sector.Angle / 2f;
    }
}
