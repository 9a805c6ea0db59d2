/*
 * Places a follow point near the target body, pulled vertically halfway toward basePathY and
 * pushed along offsetDirection by a length that grows with the camera's OrtographicSizeRatio. It
 * is updated every physics step, so the offset follows the camera's eased zoom, and it keeps its
 * own original z.
 */
using BravoVio.DuneRacer.Maths;
using UnityEngine;

namespace BravoVio.DuneRacer.Cameras
{
    public class FakeTarget : MonoBehaviour
    {
        #region Editor

        [Header("Settings")]
        [SerializeField] private Vector3 offsetDirection;
        [SerializeField] private FloatRange offsetLength;
        [SerializeField] private float minY;
        [SerializeField] private float basePathY;

        [Header("Dependencies")]
        [SerializeField] private Rigidbody2D targetBody;
        [SerializeField] private CameraDistanceController cameraDistanceController;

        #endregion
        #region Private Fields

        private float defaultZ;

        #endregion


        private void Start()
        {
            defaultZ = transform.position.z;
            // First placement uses the shortest offset; z comes from the target here and is
            // replaced by defaultZ on the next FixedUpdate.
            transform.position = targetBody.transform.position + offsetDirection * offsetLength.Min;
        }

        private void FixedUpdate()
        {
            UpdatePosition();
        }

        private void UpdatePosition()
        {

            Vector3 pos = targetBody.transform.position;
            // Averages with the base height, e.g. target y 10 and basePathY 0 gives 5.
            pos.y = (targetBody.transform.position.y + basePathY) / 2;
            var ratio = cameraDistanceController.OrtographicSizeRatio;
            pos += offsetDirection * offsetLength.Lerp(ratio);

            // Applied after the offset, so the offset cannot push the point below minY.
            if(pos.y < minY) { pos.y = minY; }

            pos.z = defaultZ;

            transform.position = pos;
        }
    }
}
