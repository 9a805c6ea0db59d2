/*
 * Drives a Cinemachine virtual camera's orthographic size from the target body's horizontal
 * velocity. Velocity is clamped to a range, normalized to 0..1 and mapped into cameraSize through
 * its Lerp. The cameraSize bounds are recomputed from screen-relative ratios whenever the
 * ScreenRatioController reports a change. Each physics step eases the lens toward that size, and
 * OrtographicSizeRatio tells other components where the current size sits within the bounds.
 */
using BravoVio.DuneRacer.Maths;
using BravoVio.DuneRacer.Output;
using UnityEngine;
using Cinemachine;

namespace BravoVio.DuneRacer.Cameras
{
    [RequireComponent(typeof(CinemachineVirtualCamera))]
    public class CameraDistanceController : MonoBehaviour
    {
        #region Editor

        [Header("Settings")]
        [SerializeField] private FloatRange cameraSizeRatio;
        [SerializeField] private float tweenSpeed = 2.0f;
        [SerializeField] private FloatRange targetVelocityXRange;

        [Header("Dependencies")]
        [SerializeField] private Rigidbody2D targetBody;
        [SerializeField] private ScreenRatioController ratioController;

        #endregion
        #region Public Properties

        /// <summary>
        /// Normalized position of the current lens size inside cameraSize, e.g. Min 5 and Width 5
        /// with a size of 7.5 gives 0.5.
        /// </summary>
        public float OrtographicSizeRatio => (virtualCamera.m_Lens.OrthographicSize - cameraSize.Min) / cameraSize.Width;

        #endregion
        #region Private Fields

        private CinemachineVirtualCamera virtualCamera;
        private FloatRange cameraSize;

        #endregion


        private void Awake()
        {
            // Built at runtime rather than serialized, so its bounds stay unset until
            // ProcessRatioChanged runs.
            cameraSize = new FloatRange();

            virtualCamera = GetComponent<CinemachineVirtualCamera>();
        }

        private void Start()
        {
            // Bounds must be computed before the lens is snapped to cameraSize.Min, or the size
            // would come from an empty range.
            ProcessRatioChanged();

            // Starting at the lower bound makes the first frames ease from there instead of from
            // the size saved on the camera.
            virtualCamera.m_Lens.OrthographicSize = cameraSize.Min;
        }

        private void OnEnable()
        {
            ratioController.OnRatioChanged += ProcessRatioChanged;
        }

        private void OnDisable()
        {
            if(ratioController != null)
            {
                ratioController.OnRatioChanged -= ProcessRatioChanged;
            }
        }

        private void ProcessRatioChanged()
        {
            // Converts the serialized ratio bounds into orthographic sizes for the current screen
            // ratio.
            cameraSize.Min = ratioController.CalculateOrtographicSize(cameraSizeRatio.Min);
            cameraSize.Max = ratioController.CalculateOrtographicSize(cameraSizeRatio.Max);
        }

        private void FixedUpdate()
        {
            UpdateCameraDistance();
        }

        private void UpdateCameraDistance()
        {
            float velocity = targetVelocityXRange.Clamp(targetBody.velocity.x);
            // Clamping above keeps this within 0..1, e.g. range 0..20 and velocity 5 gives 0.25.
            float direction = (velocity - targetVelocityXRange.Min) / targetVelocityXRange.Width;

            float expected = cameraSize.Lerp(direction);

            // Moves a fraction deltaTime*tweenSpeed of the remaining gap each step, e.g. 0.02 * 2
            // closes 4% per step; Mathf.Lerp clamps that fraction at 1.
            virtualCamera.m_Lens.OrthographicSize = Mathf.Lerp(virtualCamera.m_Lens.OrthographicSize, expected, Time.deltaTime * tweenSpeed);
        }
    }
}
