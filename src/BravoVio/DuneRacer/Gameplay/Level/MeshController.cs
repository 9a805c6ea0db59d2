/*
 * Keeps a fixed-size strip mesh that fills the ground under the track. Vertices come in column
 * pairs: an even slot for the surface point and the next odd slot for the same x at baseY.
 * Neighbouring columns are joined into quads. Appending a part scrolls the array left by the room
 * each grounded segment needs and writes that segment's columns at the tail, so the oldest ground
 * falls off the front. Awake must run before Clear or Append, since it allocates the arrays.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Gameplay.Level
{
    using BravoVio.DuneRacer.Paths.Parts;
    using BravoVio.DuneRacer.Paths.Segments;

    [RequireComponent(typeof(MeshFilter))]
    public class MeshController : MonoBehaviour
    {
        [SerializeField] private int numOfVertices;
        [SerializeField] private float baseY;
    
        private MeshFilter meshFilter;
        private Mesh mesh;

        private Vector3[] vertices;
        private Vector3[] normals;
        private int[] triangles;
        private Vector2[] uvs;

        private void Awake()
        {
            meshFilter = GetComponent<MeshFilter>();
            mesh = meshFilter.mesh;
            mesh.Clear();

            // Vertices are assigned first because Unity checks the normals, UVs and triangle
            // indices against the current vertex count.
            InitVertices();
            InitNormals();
            InitUVs();
            InitTriangles();
        }

        private void InitVertices()
        {
            // Slot 2k holds column k's surface point and slot 2k+1 its base point; all begin at
            // the origin, so nothing draws until a part is appended.
            vertices = new Vector3[numOfVertices * 2];
            mesh.vertices = vertices;
        }

        private void InitNormals()
        {
            normals = new Vector3[numOfVertices * 2];
            for (var i = 0; i < normals.Length; i++)
            {
                normals[i] = Vector3.back;
            }
            mesh.normals = normals;
        }

        private void InitTriangles()
        {
            triangles = new int[(numOfVertices - 1) * 6];
            for (var i = 0; i < triangles.Length; i += 6)
            {
                // s is the first slot of column k. For example, i = 6 gives s = 2 and the
                // triangles (2,5,3) and (2,4,5), joining column 1 to column 2.
                var s = i / 3;
            
                triangles[i + 0] = s;
                triangles[i + 1] = s + 3;
                triangles[i + 2] = s + 1;
            
                triangles[i + 3] = s;
                triangles[i + 4] = s + 2;
                triangles[i + 5] = s + 3;
            }
            mesh.triangles = triangles;
        }

        private void InitUVs()
        {
            uvs = new Vector2[numOfVertices * 2];
            // Four entries per step, so numOfVertices must be even or the last step indexes past
            // the array; u alternates 0, 1 across columns, with v = 1 at the surface and 0 at the
            // base.
            for (var i = 0; i < uvs.Length; i += 4)
            {
                uvs[i + 0] = Vector2.up;
                uvs[i + 1] = Vector2.zero;
                uvs[i + 2] = Vector2.one;
                uvs[i + 3] = Vector2.right;
            }
            mesh.uv = uvs;
        }

        private void Start()
        {
        }

        public void Clear()
        {
            for (var i = 0; i < vertices.Length; i++)
            {
                vertices[i] = Vector3.zero;
            }
            mesh.vertices = vertices;
            mesh.RecalculateBounds();
        }
    
        public void Append(Part part)
        {
            var segments = part.Segments;
            foreach (var segment in segments)
            {
                if (segment.Grounded)
                {
                    Append(segment);
                }
            }
        
            mesh.vertices = vertices;
            mesh.RecalculateBounds();
        }
    
        private void Append(Segment segment)
        {
            var points = segment.GetColliderPoints();
            // Room needed is two slots per collider point plus one column per decorator. Offsets
            // stay even, so every column keeps its surface/base parity and the fixed triangle and
            // UV layout still fits after the shift.
            var offset = points.Length * 2;
        
            if (segment.HasStartDecorator())
            {
                offset += 2;
            }

            if (segment.HasEndDecorator())
            {
                offset += 2;
            }
        
            MoveVerticesLeft(offset);
        
            if (segment.HasStartDecorator())
            {
                var localPosition = Vector2.left * segment.LineRenderer.startWidth * 0.5f;
                points[0] += localPosition;
                // A segment longer than the mesh has no room left for its start decorator.
                if (offset <= vertices.Length)
                {
                    AppendBaseVertices(points[0], offset);
                }
                offset -= 2;
            }
        
            if (segment.HasEndDecorator())
            {
                var localPosition = Vector2.right * segment.LineRenderer.startWidth * 0.5f;
                points[points.Length - 1] += localPosition;
                AppendBaseVertices(points[points.Length - 1], 2);
            }
        
            // Trace with 20 slots, 3 points and both decorators: the shift is 10, the start column
            // goes to 10–11, the end column to 18–19, and offset 8 puts the rail in 12–17.
            AppendVertices(points, offset);
        }
    
        private void MoveVerticesLeft(int offset)
        {
            // Copies forwards, so each slot is read before it is overwritten; the last offset
            // slots keep old values until the caller fills them.
            for (var i = 0; i < vertices.Length - offset; i++)
            {
                vertices[i] = vertices[i + offset];
            }
        }

        private void AppendVertices(Vector2[] points, int offset)
        {
            // Only as many points as fit in the array before the end decorator's slots are
            // written, taking the newest ones from the end of the list.
            var railCount = Mathf.Min(vertices.Length - offset + points.Length * 2, points.Length * 2) / 2;
            var startIndex = points.Length - railCount;
            // When all points fit, startIndex is 0 and p0 is the length minus offset; otherwise
            // the oldest points are skipped and p0 lands at slot 0.
            var p0 = vertices.Length - offset + startIndex * 2;
            for (var i = 0; i < railCount; i++)
            {
                var point = points[startIndex + i];
                vertices[p0 + 2 * i] = point;
                vertices[p0 + 2 * i + 1] = new Vector3(point.x, baseY);
            }
        }
    
        /// <summary>
        /// Writes a column with both ends at baseY, offset slots from the end, so the quad towards
        /// the rail closes down to the base; offset 2 is the last column.
        /// </summary>
        private void AppendBaseVertices(Vector2 point, int offset)
        {
            var basePoint = new Vector2(point.x, baseY);
            vertices[vertices.Length - offset] = basePoint;
            vertices[vertices.Length - offset + 1] = basePoint;
        }
    }
}
