// Stands in for Unity's Standard Assets: the cross-platform input manager (axes come from
// Input.GetAxis), the third person character's speed setting, and the AutoCam rig, which follows
// its target.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
    }
}

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float m_MoveSpeedMultiplier = 1f;
    }
}

namespace UnityStandardAssets.Cameras
{
    /// <summary>
    /// Moves towards its target's position and turns towards its target's heading, each frame after
    /// the target has moved, at the move and turn speeds.
    /// </summary>
    public class AutoCam : MonoBehaviour
    {
        public float m_MoveSpeed = 3f;
        public float m_TurnSpeed = 1f;
        public float m_RollSpeed = 0.2f;

        Transform target;

        public void SetTarget(Transform newTransform)
        {
            target = newTransform;
        }

        public void SetSpeed(float moveSpeed, float turnSpeed, float rollSpeed)
        {
            m_MoveSpeed = moveSpeed;
            m_TurnSpeed = turnSpeed;
            m_RollSpeed = rollSpeed;
        }

        void LateUpdate()
        {
            if (target == null)
                return;
            float dt = Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, target.position, Mathf.Clamp01(dt * m_MoveSpeed));
            Vector3 ahead = target.forward;
            ahead.y = 0f;
            if (ahead.sqrMagnitude > 0.0001f)
            {
                Quaternion look = Quaternion.LookRotation(ahead, Vector3.up);
                transform.rotation = Quaternion.Slerp(transform.rotation, look, Mathf.Clamp01(dt * m_TurnSpeed));
            }
        }
    }
}
