// Plain stand-in for the Cinemachine package: virtual cameras keep their targets and enabled state; the brain
// holds nothing. No camera is blended or moved.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : Behaviour
    {
        public Transform Follow;
        public Transform LookAt;
    }

    public class CinemachineBrain : Behaviour { }
}
