// Small working replacement for the Standard Assets camera rig (UnityStandardAssets.Cameras): the
// free-look camera keeps the target it follows; the wall-clip guard keeps its closest distance.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        Transform target;
        public float m_TiltMin = 45;

        public Transform Target => target;
        public void SetTarget(Transform newTransform) => target = newTransform;
    }

    public class ProtectCameraFromWallClip : MonoBehaviour
    {
        public float closestDistance = 0.5f;
    }
}
