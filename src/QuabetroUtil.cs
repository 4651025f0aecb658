/*
 * Extension methods that copy Unity vector components field by field into new QuabetroVector3 and
 * QuabetroVector2 objects, so callers can write vector.ToQuabetro().
 */
using UnityEngine;
using Game;

public static class QuabetroUtil
{
    public static QuabetroVector3 ToQuabetro(this Vector3 vector)
    {
        return new QuabetroVector3()
        {
            X = vector.x,
            Y = vector.y,
            Z = vector.z,
        };
    }

    public static QuabetroVector2 ToQuabetro(this Vector2 vector)
    {
        return new QuabetroVector2()
        {
            X = vector.x,
            Y = vector.y,
        };
    }       
}
