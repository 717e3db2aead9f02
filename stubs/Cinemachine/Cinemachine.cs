// Stand-in for Cinemachine's state-driven camera: keeps its targets.
using UnityEngine;

namespace Cinemachine
{
    /// <summary>
    /// Unlike Cinemachine's, this camera only stores targets, driving nothing.
    /// </summary>
    public class CinemachineStateDrivenCamera : Behaviour
    {
        public Transform Follow;
        public Transform LookAt;
        public Animator m_AnimatedTarget;

        public override string ToString()
        {
            return "CinemachineStateDrivenCamera follow " + (Follow ? Follow.name : "none") + " look " + (LookAt ? LookAt.name : "none") + " animated " + (m_AnimatedTarget ? m_AnimatedTarget.name : "none");
        }
    }
}
