/*
 * On start, sets the required Light to the configured intensity and then runs a coroutine that
 * lowers it each frame until it reaches zero. Once it does, the coroutine destroys the whole
 * GameObject.
 */
using System.Collections;

using UnityEngine;

namespace UnityFramework.Lights
{
    [RequireComponent(typeof(Light))]
    public class FadeLight : MonoBehaviour
    {
        #region Fields

        public float intensity = 1;
        public float speed = 2;

        private Light light;

        #endregion

        #region Methods

        public void Start()
        {
            light = GetComponent<Light>();
            light.intensity = intensity;

            StartCoroutine(FadeLightCoroutine());
        }

        public IEnumerator FadeLightCoroutine()
        {
            // Each frame subtracts speed times frame time, so intensity 1 and speed 2 fade in
            // about half a second; an intensity of 0 or less skips the loop and destroys at once.
            for (float i = intensity; i > 0; i -= speed * Time.deltaTime)
            {
                light.intensity = i;

                yield return null;
            }

            Destroy(gameObject);
        }

        #endregion
    }
}
