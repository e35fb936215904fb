/*
 * Keeps camera sensitivity in a static field, so a value set through any Settings instance is
 * shared by every instance and can be read without a reference to one.
 */
using UnityEngine;

using UnityFramework.EventSystems;
using UnityFramework.Extensions;

using ExecuteEvents = UnityFramework.EventSystems.ExecuteEvents;
using GameObject = UnityFramework.Extensions.GameObject;

namespace UnityFramework.Input
{
    public class Settings : MonoBehaviour
    {
        #region Fields

        public static float cameraSensitivity = 0.5f;

        #endregion

        #region Methods

        public void SetCameraSensitivty(float cameraSensitivity)
        {
            Settings.cameraSensitivity = cameraSensitivity;
        }

        #endregion
    }
}
