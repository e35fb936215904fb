/*
 * Event-system handler that sends an integer amount of weapon damage to a given game object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
    public interface IAttack : IEventSystemHandler
    {
        void SendDamage(GameObject gameObject, int weaponDamage);
    }
}
