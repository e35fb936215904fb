/*
 * Contract for a camera state's LateUpdate step. The targetPostion and cameraRotateSpeed
 * parameters are ref, so a state writes back into the caller's variables.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.Rendering.CameraStates
{
    public interface ICameraState : IEventSystemHandler
    {
        void LateUpdate
        (
            Transform transform,
            Transform target,
            ref Vector3 targetPostion,
            Transform playerTarget,
            float cameraMoveSpeed,
            ref float cameraRotateSpeed,
            float distance,
            float angle
        );
    }
}
