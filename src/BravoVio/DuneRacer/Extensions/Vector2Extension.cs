/*
 * Rotates a 2D vector counterclockwise by an angle in degrees using the standard rotation matrix.
 * Both methods give the same result. Vector2 is a struct, so the caller's vector is never changed
 * by either.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Extensions
{
    public static class Vector2Extension
    {
        public static Vector2 GetRotated(this Vector2 vector, float degrees)
        {
            float rad = degrees * Mathf.Deg2Rad;

            float sin = Mathf.Sin(rad);
            float cos = Mathf.Cos(rad);

            float x = vector.x;
            float y = vector.y;

            // x and y were saved first because x is overwritten before y is computed. For example,
            // (1,0) rotated 90 degrees gives cos 0 and sin 1, which is about (0,1).
            vector.x = cos * x - sin * y;
            vector.y = sin * x + cos * y;

            return vector;
        }

        public static Vector2 GetRotatedCopy(this Vector2 vector, float degrees)
        {
            float rad = degrees * Mathf.Deg2Rad;

            float sin = Mathf.Sin(rad);
            float cos = Mathf.Cos(rad);

            float x = vector.x;
            float y = vector.y;

            return new Vector2(cos * x - sin * y, sin * x + cos * y);
        }
    }
}
