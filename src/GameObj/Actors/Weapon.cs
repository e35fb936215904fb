/*
 * Turns a weapon mesh into a hit trigger that stays off until EnableCollider arms it with a damage
 * value. While it is enabled, each collider it enters is sent to IAttack handlers with that
 * damage, and DisableCollider ends the swing.
 */
using FMODUnity;
using UnityEngine;
using UnityFramework.EventSystems;

namespace UnityFramework.GameObj.Actors
{
    [RequireComponent(typeof(MeshCollider))]
    public class Weapon : MonoBehaviour, IWeapon
    {
        public int damage = 1;

        MeshCollider meshCollider;

        [EventRef]
        public string weaponSFX;

        public void Start()
        {
            meshCollider = GetComponent<MeshCollider>();
            meshCollider.isTrigger = true;
            meshCollider.enabled = false;
        }

        public void EnableCollider(int damage)
        {
            // Damage is set before enabling so the first trigger contact already uses this swing's
            // value.
            this.damage = damage;
            meshCollider.enabled = true;
        }

        public void DisableCollider()
        {
            meshCollider.enabled = false;
        }

        public void WeaponSFX()
        {
            RuntimeManager.PlayOneShot(weaponSFX, this.transform.position);
        }
        public void OnTriggerEnter(Collider other)
        {
            ExecuteEvents.ExecuteAcrossAndDown<IAttack>(this.gameObject, null, (x, y) => x.SendDamage(other.gameObject, damage));
        }
    }
}
