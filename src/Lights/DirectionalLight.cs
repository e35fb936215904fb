/*
 * Switches this transform between two fixed orientations, one for gameplay and one for menus, by
 * replacing only the x and y Euler angles and leaving z as it was.
 */
using UnityEngine;

using UnityFramework.EventSystems;

namespace UnityFramework.Lights
{
    public class DirectionalLight : MonoBehaviour, IDirectionalLight
    {
        #region Methods

        public void SetGameLighting()
        {
            Vector3 euler = transform.eulerAngles;
            euler.x = 58;
            euler.y = -29;

            transform.eulerAngles = euler;
        }

        public void SetMenuLighting()
        {
            Vector3 euler = transform.eulerAngles;
            euler.x = 65;
            euler.y = -40;

            transform.eulerAngles = euler;
        }

        #endregion
    }
}
