using UnityEngine;

namespace BravoVio.DuneRacer.Maths
{
    public static class BeziersCurves
    {
        /// <summary>
        /// Samples the Bezier curve of all the control points (de Casteljau). The samples are about
        /// 1/density apart along the control polygon, at least two, and the first and the last are
        /// exactly the end control points.
        /// </summary>
        public static Vector3[] GetCurve(Vector3[] controlPoints, float density)
        {
            int last = controlPoints.Length - 1;
            float length = 0f;
            for (int i = 0; i < last; i++)
            {
                length += (controlPoints[i + 1] - controlPoints[i]).magnitude;
            }

            int count = Mathf.Max(2, Mathf.RoundToInt(length * density) + 1);
            var curve = new Vector3[count];
            var buffer = new Vector3[controlPoints.Length];
            for (int i = 1; i < count - 1; i++)
            {
                curve[i] = GetPoint(controlPoints, buffer, (float)i / (count - 1));
            }

            curve[0] = controlPoints[0];
            curve[count - 1] = controlPoints[last];
            return curve;
        }

        private static Vector3 GetPoint(Vector3[] controlPoints, Vector3[] buffer, float t)
        {
            controlPoints.CopyTo(buffer, 0);
            for (int size = buffer.Length - 1; size > 0; size--)
            {
                for (int i = 0; i < size; i++)
                {
                    buffer[i] = Vector3.Lerp(buffer[i], buffer[i + 1], t);
                }
            }

            return buffer[0];
        }
    }
}
