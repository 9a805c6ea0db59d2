using UnityEngine;

namespace BravoVio.DuneRacer.Paths.Segments
{
    /// <summary>
    /// One drawn and colliding stretch of track: the line renderer shows the line points and the
    /// edge collider holds the thinner edge points. Rounded caps can close either end.
    /// </summary>
    [RequireComponent(typeof(LineRenderer))]
    [RequireComponent(typeof(EdgeCollider2D))]
    public class Segment : MonoBehaviour
    {
        [Header("Dependencies")]
        [SerializeField]
        private GameObject startDecorator;
        [SerializeField]
        private GameObject endDecorator;

        private LineRenderer lineRenderer;
        private EdgeCollider2D edgeCollider;
        private Vector3 firstPoint;
        private Vector3 lastPoint;

        public LineRenderer LineRenderer => lineRenderer;

        /// <summary>
        /// Only grounded segments are added to the ground mesh; the loop clears it on its curves.
        /// </summary>
        public bool Grounded { get; set; }

        /// <summary>
        /// The points are local to the segment, so moving the segment moves both ends with it.
        /// </summary>
        public Vector3 RealPosition => transform.position + firstPoint;
        public Vector3 End => transform.position + lastPoint;

        private void Awake()
        {
            lineRenderer = GetComponent<LineRenderer>();
            edgeCollider = GetComponent<EdgeCollider2D>();
        }

        public void Init(Vector3[] linePoints, Vector2[] edgePoints)
        {
            lineRenderer.positionCount = linePoints.Length;
            lineRenderer.SetPositions(linePoints);
            edgeCollider.points = edgePoints;
            firstPoint = linePoints[0];
            lastPoint = linePoints[linePoints.Length - 1];
            Grounded = true;
            // A reused segment may still show the caps of its last use.
            startDecorator.SetActive(false);
            endDecorator.SetActive(false);
        }

        /// <summary>
        /// The collider already hands out a copy, so callers may change the points freely.
        /// </summary>
        public Vector2[] GetColliderPoints()
        {
            return edgeCollider.points;
        }

        public bool HasStartDecorator()
        {
            return startDecorator.activeSelf;
        }

        public bool HasEndDecorator()
        {
            return endDecorator.activeSelf;
        }

        public void InitStartDecorator()
        {
            InitDecorator(startDecorator, RealPosition);
        }

        public void InitEndDecorator()
        {
            InitDecorator(endDecorator, End);
        }

        private void InitDecorator(GameObject decorator, Vector3 position)
        {
            decorator.transform.position = position;
            decorator.SetActive(true);
        }
    }
}
