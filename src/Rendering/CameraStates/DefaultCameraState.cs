/*
 * Gives a free-follow camera. Each late update eases the follow point toward target, places the
 * camera distance back from it at a fixed height, orbits it by the input angle and looks one unit
 * above it.
 */
using UnityEngine;

namespace UnityFramework.Rendering.CameraStates
{
    public class DefaultCameraState : ICameraState
    {
        #region Methods

        public void LateUpdate(Transform transform, Transform target, ref Vector3 targetPosition, Transform playerTarget, float cameraMoveSpeed, ref float cameraRotateSpeed, float distance, float angle)
        {
            targetPosition = Vector3.Lerp(targetPosition, target.position, cameraMoveSpeed * Time.deltaTime);
            transform.position = targetPosition - transform.forward * distance;

            // The height is always distance times 0.5 whatever the target's height, so distance 10
            // gives y = 5.
            transform.position = new Vector3(transform.position.x, distance * 0.5f, transform.position.z);

            transform.RotateAround(targetPosition, Vector3.up, angle * cameraRotateSpeed * Time.deltaTime);
            transform.LookAt(targetPosition + Vector3.up);
        }

        #endregion
    }
}
