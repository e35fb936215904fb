using UnityEngine;
using UnityFramework.EventSystems;

namespace UnityFramework.Rendering
{
    /**
     * A camera sitting above a level representing a mini-map view of a level. It will follow above
     * the target and rotate with it as well.
     */
    [RequireComponent(typeof(UnityEngine.Camera))]
    public class MiniMapCamera : MonoBehaviour, IMiniMapCamera
    {
        /// <summary>
        /// Holds this framework's Camera, not the Unity component, because it needs targetPosition.
        /// </summary>
        private Camera mainCamera;
        private UnityEngine.Camera miniMapCamera;


        #region Life Cycle Methods


        public void Start()
        {
            mainCamera = UnityEngine.Camera.main.GetComponent<Camera>();
            miniMapCamera = GetComponent<UnityEngine.Camera>();
            // Stays off until a game UI state enables it.
            miniMapCamera.enabled = false;
        }


        /**
         * At the end of every update, move the camera to the correct position(behind and above
         * the character) and rotate the camera to point towards them.
         */
        public void LateUpdate()
        {
            // Only x and z follow the target; the height set in the scene is kept.
            transform.position = new Vector3(mainCamera.targetPosition.x, transform.position.y, mainCamera.targetPosition.z);
            // Only the yaw follows the main camera, so the map turns with the view while its
            // downward tilt stays fixed.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, mainCamera.transform.eulerAngles.y, transform.eulerAngles.z);
        }


        #endregion


        #region IMiniMapCamera


        /**
         * This camera sits in the scene view at all times, but is disabled when it's in the Main Menu.
         * So, when we want the player to see it, we enable it, and disable it when we get back to the
         * Main Menu.
         */
        public void Enable(bool isEnabled)
        {
            this.miniMapCamera.enabled = isEnabled;
        }

        
        #endregion


        /**
         * A setter used by the Manager class. This class is not an I-interface class, so the
         * Manager local variables aren't the same class/subtype. We set those and reference them
         * through the Manager class, then use this method to plug them in.
         */
        public void SetMainCamera(Camera mainCamera)
        {
            this.mainCamera = mainCamera;
        }
    }
}
