/*
 * Tracks an actor's hit points and turns accepted hits into feedback. ApplyDamage lowers health by
 * one and starts a timed invincibility window. When the hit counts, it stops attack and jump
 * animation coroutines, refreshes the health UI on the root object and plays sounds, flash and
 * impact effects, and at zero it calls GameOver on IUIController handlers. Start and Reset both
 * restore health to maxHealth and push it to the UI, while ResetBehaviour only clears
 * invincibility, so the two are called separately.
 */
using System.Collections;
using UnityEngine;
using FMODUnity;
using UnityFramework.Extensions;
using UnityFramework.EventSystems;
using UnityFramework.Mesh;
using UnityFramework.Misc;
using UnityFramework.UI;
using GameObject = UnityEngine.GameObject;

namespace UnityFramework.GameObj.Actors
{
    public class Health : MonoBehaviour, IHealth
    {
        public int maxHealth = 2;

        public GameObject impactEffect;
        public GameObject finalImpactEffect;
        public GameObject fallImpact;
        public GameObject smokeCloudEffect;

        public int currentHealth;

        public bool isDamagedWhenHit = true;

        public bool isAlive = true;

        /// <summary>
        /// Length of the post-hit window, also reused as the mesh flash duration in ImpactEffect so
        /// the flash lasts as long as the invulnerability.
        /// </summary>
        private float invincibilityDuration = 0.5f;

        bool isInvincible;

        [EventRef]
        public string impactSFX;

        [EventRef]
        public string hurtSFX;

        [EventRef]
        public string deathSFX;

        [EventRef]
        public string smokeCloudSFX;

        public virtual void Start()
        {
            currentHealth = maxHealth;
            ExecuteEvents.ExecuteDown<IHealthUI>(transform.root.gameObject, null, (x, y) => x.SetHealthUI(currentHealth));
        }

        public void ResetBehaviour()
        {
            isInvincible = false;
        }

        public virtual void ApplyDamage(int damage)
        {
            if (!isInvincible)
            {
                if (isDamagedWhenHit)
                {
                    // The damage amount is not used here: each accepted hit removes one point,
                    // clamped to 0..maxHealth, so maxHealth 2 with a damage-5 hit leaves 1.
                    currentHealth = Mathf.Clamp(currentHealth - 1, 0, maxHealth);
                }
                StartCoroutine(Invincibility());
            }
            else
            {
                // Zeroing damage during invincibility makes the block below skip all effects and
                // UI updates for hits inside the window.
                damage = 0;
            }

            if (damage > 0)
            {
                ExecuteEvents.ExecuteUp<IAnimator>(gameObject, null, (x, y) => x.StopAttackCoroutinesAndResetTriggers());
                ExecuteEvents.ExecuteUp<IAnimator>(gameObject, null, (x, y) => x.StopJumpCoroutinesAndResetTriggers());
                ExecuteEvents.ExecuteDown<IHealthUI>(transform.root.gameObject, null, (x, y) => x.SetHealthUI(currentHealth));

                switch (currentHealth)
                {
                    // The second accepted hit on a 2-point actor lands here: effects play first,
                    // then GameOver.
                    case 0:
                        ImpactEffect();
                        GameOver();
                        break;
                    default:
                        ImpactEffect();
                        break;
                }
            }
        }

        public IEnumerator Invincibility()
        {
            isInvincible = true;
            yield return new WaitForSeconds(invincibilityDuration);
            // Only ApplyDamage starts this, and only while not invincible, so one window normally
            // runs at a time.
            isInvincible = false;
        }

        /// <summary>
        /// Destroys the parent object, which also removes this component; the smoke stands where
        /// it died and is destroyed after 3 seconds.
        /// </summary>
        public void SmokeCloudEfect()
        {
            gameObject.InstantiateThenDestroy(smokeCloudEffect, 3);
            Destroy(gameObject.transform.parent.gameObject);
        }

        public void SmokeCloudSFX()
        {
            RuntimeManager.PlayOneShot(smokeCloudSFX, this.transform.position);
        }

        public void FallImpactEffect()
        {
            gameObject.InstantiateChildThenDestroy(fallImpact, 3);
        }

        public virtual void ImpactEffect()
        {
            RuntimeManager.PlayOneShot(impactSFX, transform.position);
            RuntimeManager.PlayOneShot(hurtSFX, transform.position);
            ExecuteEvents.ExecuteAcrossAndDown<IMeshEffects>(gameObject, null, (x, y) => x.ImpactFlash(invincibilityDuration));
            ExecuteEvents.ExecuteUp<IAnimator>(gameObject, null, (x, y) => x.TriggerImpactAnimation());

            gameObject.InstantiateChildThenDestroy(impactEffect, 3);
        }

        public virtual void Reset()
        {
            currentHealth = maxHealth;
            ExecuteEvents.ExecuteDown<IHealthUI>(transform.root.gameObject, null, (x, y) => x.SetHealthUI(currentHealth));
        }

        public void GameOver()
        {
            ExecuteEvents.ExecuteUp<IUIController>(this.gameObject, null, (x, y) => x.GameOver());
        }
    }
}
