/*
 * Relays a hit to the struck object: the weapon's damage goes to its IHealth handlers, and its
 * IContainer handlers get an ApplyDamage call with no amount.
 */
using UnityEngine;
using UnityFramework.EventSystems;
using UnityFramework.GameObj.Objects;

namespace UnityFramework.GameObj.Actors
{
    public class Attack : MonoBehaviour, IAttack
    {
        public void SendDamage(GameObject gameObject, int weaponDamage)
        {
            ExecuteEvents.ExecuteDown<IHealth>(gameObject, null, (x, y) => x.ApplyDamage(weaponDamage));
            ExecuteEvents.ExecuteDown<IContainer>(gameObject, null, (x, y) => x.ApplyDamage());
        }
    }
}
