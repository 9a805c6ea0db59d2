/*
 * Turns slope data into six control points whose handles run level from both ends, giving an
 * S-shaped rise or drop of Height over Length.
 */
using BravoVio.DuneRacer.Paths.Data.Segments;
using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments.Converters
{
    public class SSlopeDataConverter : ISegmentDataConverter<SSlopeData>
    {
        public SegmentData Convert(Vector3 start, SSlopeData data)
        {
            Vector3 end = CalculateEnd(start, data);
            float length = end.x - start.x;
            // With Length 10, Height 4 and Stiffness 0.4 the handle step is 4, so x runs 0, 2, 4,
            // 6, 8, 10 at heights 0, 0, 0, 4, 4, 4. Above Stiffness 0.5 the inner handles pass
            // each other in x.
            return new SegmentData
            {
                ControlPoints = new[]
                {
                    start,
                    start + Vector3.right * length * data.Stiffness * 0.5f,
                    start + Vector3.right * (length * data.Stiffness),
                    end + Vector3.left * (length * data.Stiffness),
                    end + Vector3.left * (length * data.Stiffness * 0.5f),
                    end
                },
            };
        }

        private Vector3 CalculateEnd(Vector3 start, SSlopeData data)
        {
            return start + Vector3.right * data.Length + Vector3.up * data.Height;
        }
    }
}
