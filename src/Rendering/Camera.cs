using UnityEngine;
using UnityFramework.Rendering.CameraStates;
using UnityFramework.EventSystems;

namespace UnityFramework.Rendering
{
    /**
     * A camera that will smoothly move around a target object. Can switch between an orthographic or
     * persepective view, and has modes that will allow it to move to different positions in relation
     * to the player.
     */
    [RequireComponent(typeof(UnityEngine.Camera))]
    public class Camera : MonoBehaviour, ICamera
    {
        /// <summary>
        /// The choice is read in Start; changing it later only takes effect through OnValidate.
        /// </summary>
        public enum Projection
        {
            Perspective,
            Orthographic,
        }

        public Projection projection = Projection.Perspective;
        public float moveSpeed = 5f;
        public float rotateSpeed = 150.0f;
        public Transform target;
        public Transform playerTarget;
        public Vector3 targetPosition;


        private UnityEngine.Camera camera;
        private CameraStates.ICameraState cameraState;
        private float distance;
        private float angle = 0f;


        #region Life Cycle Methods


        /**
         * All variables are set inside this method to make it easier to change settings on play.
         */
        public void Start()
        {
            camera = GetComponent<UnityEngine.Camera>();

            //projection settings
            switch (projection)
            {
                case Projection.Perspective:
                    SetPerspectiveViewSettings();
                    break;
                case Projection.Orthographic:
                    SetOrthographicViewSettings();
                    break;
                default:
                    SetPerspectiveViewSettings();
                    break;
            }

            cameraState = new DefaultCameraState();
        }


        public void LateUpdate()
        {
            if (target != null)
            {
                if (playerTarget != null)
                {
                    // rotateSpeed is passed by reference, so the current state can change it.
                    cameraState.LateUpdate(transform, target, ref targetPosition, playerTarget, moveSpeed, ref rotateSpeed, distance, angle);
                }
                else
                {
                    cameraState.LateUpdate(transform, target, ref targetPosition, null, moveSpeed, ref rotateSpeed, distance, angle);
                }
            }
        }


        /// <summary>
        /// Reapplying Start lets changes made in the Inspector alter the projection while playing.
        /// </summary>
        public void OnValidate()
        {
            Start();
        }


        #endregion


        #region ICamera


        public void SwitchState(ICameraState cameraState)
        {
            this.cameraState = cameraState;
        }


        public void SetHorizontalAngle(float angle)
        {
            this.angle = angle;
        }


        #endregion


        #region OnSceneStart


        /**
         * Set up orthographic settings.
         */
        public void SetOrthographicViewSettings()
        {
            camera.orthographic = true;
            //was manually set by feel
            camera.orthographicSize = 4.0f;
            // The near and far planes frame a narrow depth range around the distance of 10.
            camera.nearClipPlane = 8f;
            camera.farClipPlane = 19f;
            //distance used to move the camera back further from the target height wise. Only
            //can be used on orthographic.
            distance = 10f;
        }


        /**
         * Set up perspective settings.
         */
        public void SetPerspectiveViewSettings()
        {
            camera.orthographic = false;
            //was manually set by feel.
            camera.fieldOfView = 10f;
            // A 10 degree field of view at a distance of 40 gives an almost flat, telephoto look.
            camera.nearClipPlane = 9;
            camera.farClipPlane = 60;
            //distance used to move the camera back further from the target height wise. Only
            //can be used on perspective.
            distance = 40f;
        }


        /**
         * Sets the target as the level player.
         * 
         * Params:
         * GameObject gameObject: The game object that you want to follow.
         */
        public void SetPlayerTarget(GameObject gameObject)
        {
            if (gameObject != null)
            {
                playerTarget = gameObject.transform;
            }
            else
            {
                playerTarget = null;
            }
        }


        /**
         * Sets the target of this camera to the specified game object.
         * 
         * Params:
         * GameObject gameObject: The gameobject we want to follow.
         */
        public void SetTarget(GameObject gameObject)
        {
            // Throws if given null; SetPlayerTarget is the one that accepts null.
            target = gameObject.transform;
            targetPosition = target.transform.position;
        }


        /// <summary>
        /// Only the transform is reset. The targets and the current state stay as they are.
        /// </summary>
        public void Reset()
        {
            transform.position = Vector3.zero;
            transform.rotation = Quaternion.identity;
        }


        #endregion 
    }
}
