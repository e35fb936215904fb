/*
 * Frames a single showcase object for screenshots. Each frame it either spins the object or sets
 * its yaw from the inspector, then places this camera in front of and above it. Pressing F12
 * renders the camera off-screen at the configured resolution and reads the pixels into a texture.
 * It then encodes them as PNG and writes the file under the project's data folder.
 * ExecuteInEditMode makes the framing update in the editor too.
 */
using System.IO;
using UnityEngine;

namespace UnityFramework.Rendering
{
    /**
     * Take screenshots of a game or level for a showcase. This camera should only be used for that purpose.
     */
    [ExecuteInEditMode, RequireComponent(typeof(UnityEngine.Camera))]
    public class ShowcaseCamera : MonoBehaviour
    {
        public Transform showcaseObject;
        [Range(0.0f, 360.0f)]
        public float cameraRotation = 0f;
        public float cameraRotateSpeed = 50f;
        public float centreOffset = 1f;
        public float zoom = 5f;

        public int screenResWidth = 1920;
        public int screenResHeight = 1080;

        public bool captureCameraBackground = false;
        public bool rotateCamera = false;


        private UnityEngine.Camera camera;
        private TextureFormat textureFormat = TextureFormat.ARGB32;


        #region Life Cycle Methods


        public void Start()
        {
            Time.timeScale = 1f;    //force time to 1, so the effects keep playing.
            camera = GetComponent<UnityEngine.Camera>();
        }


        /**
         * When a value of this class has been changed, set or adjust certain values.
         */
        public void OnValidate()
        {
            if (captureCameraBackground)
            {
                // RGB24 has no alpha channel, so the rendered background is stored opaque; ARGB32
                // keeps the alpha the camera renders.
                textureFormat = TextureFormat.RGB24;
            }
            else
            {
                textureFormat = TextureFormat.ARGB32;
            }
        }


        public void Update()
        {
            if (showcaseObject != null)
            {
                if (rotateCamera)
                {
                    // Speed is in degrees per second, scaled by deltaTime so the spin does not
                    // depend on frame rate.
                    showcaseObject.Rotate(Vector3.up, -cameraRotateSpeed * Time.deltaTime);
                }
                else
                {
                    showcaseObject.eulerAngles = new Vector3(showcaseObject.eulerAngles.x, cameraRotation, showcaseObject.eulerAngles.z);
                }

                // The position is absolute, not relative to the object, so framing is only centred
                // when the object stands near the origin; e.g. zoom 5 puts the camera at (0, 3.75,
                // -5).
                transform.position = new Vector3(0f, zoom * .75f, -zoom);
                transform.LookAt(this.showcaseObject.position + new Vector3(0, centreOffset, 0));
            }
        }


        private void LateUpdate()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.F12))
            {
                RenderTexture renderTexture = new RenderTexture(screenResWidth, screenResHeight, 24);
                camera.targetTexture = renderTexture;
                
                Texture2D texture2D = new Texture2D(screenResWidth, screenResHeight, textureFormat, false);
                // Renders one frame into the texture, then makes it active because ReadPixels
                // copies from the active render texture.
                camera.Render();
                RenderTexture.active = renderTexture;
                texture2D.ReadPixels(new Rect(0, 0, screenResWidth, screenResHeight), 0, 0);
                
                // Target and active texture are cleared before the render texture is destroyed, so
                // nothing still points at it.
                camera.targetTexture = null;
                RenderTexture.active = null;
                Destroy(renderTexture);
                byte[] bytes = texture2D.EncodeToPNG();
                Destroy(texture2D);

                // Fixed file name, so each capture overwrites the previous one; the Screenshots
                // folder must already exist or WriteAllBytes throws.
                string filePath = string.Format("{0}/Screenshots/SwordsAndShadows.png", Application.dataPath);

                File.WriteAllBytes(filePath, bytes);
                UnityEngine.Debug.Log(string.Format("Took screenshot: {0}", filePath));
                Application.OpenURL(filePath);
            }
        }


        #endregion
    }
}
