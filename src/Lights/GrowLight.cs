/*
 * On start, the required Light takes the configured range, and a coroutine then restarts it from
 * zero. The coroutine raises it each frame by speed times frame time until it reaches that range.
 */
using System.Collections;

using UnityEngine;

namespace UnityFramework.Lights
{
    [RequireComponent(typeof(Light))]
    public class GrowLight : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// With range 3 and speed 2, the growth takes about one and a half seconds.
        /// </summary>
        public float range = 3;
        public float speed = 2;

        private Light light;

        #endregion

        #region Methods

        public void Start()
        {
            light = GetComponent<Light>();
            light.range = range;

            StartCoroutine(GrowLightCoroutine());
        }

        public IEnumerator GrowLightCoroutine()
        {
            // The loop stops below range, so range itself is set once it ends.
            for (float i = 0; i < range; i += speed * Time.deltaTime)
            {
                light.range = i;

                yield return null;
            }

            light.range = range;
        }

        #endregion
    }
}
