/*
 * Switches the attached TrailRenderer on and off for weapon swings. The trail stays hidden from
 * Start until the first enable.
 */
namespace UnityFramework.Effects
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(TrailRenderer))]
    public class WeaponTrail : MonoBehaviour, IWeaponTrail
    {
        TrailRenderer trailRenderer;

        public void Start()
        {
            trailRenderer = GetComponent<TrailRenderer>();
            trailRenderer.enabled = false;
        }

        public void EnableTrailRenderer()
        {
            // Clearing first drops the points left from the last swing, so no streak joins the old
            // and new positions.
            trailRenderer.Clear();

            trailRenderer.enabled = true;
        }

        public void DisableTrailRenderer()
        {
            trailRenderer.enabled = false;
        }
    }
}
