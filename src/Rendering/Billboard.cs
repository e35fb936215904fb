/*
 * Turns an object each frame so its forward axis follows the main camera's up direction,
 * optionally offset along the camera's forward axis.
 */
using UnityEngine;

namespace UnityFramework.Rendering
{
    internal class Billboard : MonoBehaviour
    {
        public float zOffset = 0f;
        private Vector3 originalTransformPosition;


        public void Start()
        {
            originalTransformPosition = transform.position;
        }


        public void Update()
        {
            if (zOffset != 0)
            {
                // Offset is added to the position stored at Start, not the current one, so it
                // never builds up.
                transform.position = originalTransformPosition + UnityEngine.Camera.main.transform.forward * zOffset;
            }

            this.transform.LookAt(transform.position + UnityEngine.Camera.main.transform.rotation * Vector3.up,
                Vector3.up);
        }
    }
}
