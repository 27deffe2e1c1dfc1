// Stand-in for Unity Standard Assets' first-person MouseLook, written for this project: turns the
// character about Y by the "Mouse X" axis and the camera about X by the "Mouse Y" axis, times the
// sensitivity, keeping the camera's vertical angle between MinimumX and MaximumX.
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [Serializable]
    public class MouseLook
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
        public bool clampVerticalRotation = true;
        public float MinimumX = -90f;
        public float MaximumX = 90f;

        Quaternion m_CharacterTargetRot = Quaternion.identity;
        Quaternion m_CameraTargetRot = Quaternion.identity;

        public void Init(Transform character, Transform camera)
        {
            m_CharacterTargetRot = character.localRotation;
            m_CameraTargetRot = camera.localRotation;
        }

        public void LookRotation(Transform character, Transform camera)
        {
            float yRot = Input.GetAxis("Mouse X") * XSensitivity;
            float xRot = Input.GetAxis("Mouse Y") * YSensitivity;
            m_CharacterTargetRot *= Quaternion.Euler(0f, yRot, 0f);
            m_CameraTargetRot *= Quaternion.Euler(-xRot, 0f, 0f);
            if (clampVerticalRotation) m_CameraTargetRot = ClampX(m_CameraTargetRot);
            character.localRotation = m_CharacterTargetRot;
            camera.localRotation = m_CameraTargetRot;
        }

        // The camera's rotation is a pitch about X: scaled so that w is 1, x is tan(angle / 2).
        Quaternion ClampX(Quaternion q)
        {
            if (Mathf.Abs(q.w) < 1e-6f) return q;
            q = new Quaternion(q.x / q.w, q.y / q.w, q.z / q.w, 1f);
            float angle = Mathf.Clamp(2f * Mathf.Rad2Deg * Mathf.Atan(q.x), MinimumX, MaximumX);
            q.x = Mathf.Tan(0.5f * Mathf.Deg2Rad * angle);
            return Quaternion.Normalize(q);
        }
    }
}
