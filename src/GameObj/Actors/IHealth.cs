/*
 * Event-system handler for health: integer damage, reset, smoke and fall-impact effects, a smoke
 * sound, and a behaviour reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
    public interface IHealth : IEventSystemHandler
    {
        void ApplyDamage(int damage);
        void Reset();
        void SmokeCloudEfect();
        void SmokeCloudSFX();
        void FallImpactEffect();
        void ResetBehaviour();
    }
}
