// Stand-in for Cinemachine's virtual camera: it holds the lens settings the game sets; nothing renders.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;
    }

    [System.Serializable]
    public struct LensSettings
    {
        public float OrthographicSize;
    }
}
