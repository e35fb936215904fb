/*
 * Event-system handler for the camera: swap its ICameraState, set the horizontal angle, target or
 * player target, or reset it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;
using UnityFramework.Rendering.CameraStates;

namespace UnityFramework.Rendering
{
    public interface ICamera : IEventSystemHandler
    {
        void SwitchState(ICameraState cameraState);
        void SetHorizontalAngle(float angle);
        void SetTarget(GameObject gameObject);
        void SetPlayerTarget(GameObject gameObject);
        void Reset();
    }
}
