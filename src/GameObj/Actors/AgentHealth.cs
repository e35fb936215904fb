/*
 * Tracks an actor's health on the Health base and turns each damaging hit into feedback.
 * ApplyDamage clamps health, stops attack and jump animation coroutines on animators up the
 * hierarchy, then picks an effect by outcome: a fatal hit runs FinalImpactEffect, a surviving hit
 * of 1 runs ImpactEffect and a surviving hit of 2 runs ImpactAndKnockbackEffect. Each effect plays
 * FMOD one-shots at the actor's position, flashes meshes on this object and its children, asks
 * IMove up the hierarchy for knockback, triggers an animation and spawns a temporary child effect.
 * The isAlive flag gates all of this, so effects fire only up to the first fatal hit.
 */
using UnityEngine;
using UnityFramework.EventSystems;
using UnityFramework.Extensions;
using UnityFramework.Mesh;
using UnityFramework.Misc;

namespace UnityFramework.GameObj.Actors
{
	public class AgentHealth : Health
	{
		public override void Start()
		{
			// Each actor starts at full health.
			currentHealth = maxHealth;
		}

		/// <summary>
		/// Health is clamped to 0..maxHealth, so 3 health and 5 damage gives 0. Zero or negative
		/// damage still changes health but skips every effect below.
		/// </summary>
		public override void ApplyDamage(int damage)
		{
			//Current Health
			currentHealth = Mathf.Clamp((currentHealth-damage), 0, maxHealth);

			//If alive
			if(isAlive && damage > 0)
			{
				//Trigger Animator
				gameObject.ExecuteUp<IAnimator>((animator, target) => animator.StopAttackCoroutinesAndResetTriggers());
				gameObject.ExecuteUp<IAnimator>((animator, target) => animator.StopJumpCoroutinesAndResetTriggers());

				//Impact Effect
				if(currentHealth == 0)
				{
					// The flag is cleared before the effect, so later hits still lower health but
					// no longer trigger any effects.
					isAlive = false;
					FinalImpactEffect();
				}
				else
				{
					// Only damage 1 or 2 has a surviving-hit effect; any other amount lowers
					// health with no feedback.
					switch(damage)
					{
						case 1:
							ImpactEffect();
							break;

						case 2:
							ImpactAndKnockbackEffect();
							break;
					}
				}
			}
		}

		public override void ImpactEffect()
		{
			//Audio
			FMODUnity.RuntimeManager.PlayOneShot(impactSFX, transform.position);
			FMODUnity.RuntimeManager.PlayOneShot(hurtSFX, transform.position);

			//Trigger Shader & Knockback & Animations
			gameObject.ExecuteAcrossAndDown<IMeshEffects>((effects, target) => effects.ImpactFlash(3));
			gameObject.ExecuteUp<IMove>((move, target) => move.Knockback(1f));
			gameObject.ExecuteUp<IAnimator>((animator, target) => animator.TriggerImpactAnimation());

			//Instantiate And Destroy Impact Effect
			gameObject.InstantiateChildThenDestroy(impactEffect);
		}

		//Impact Effect
		public void ImpactAndKnockbackEffect()
		{
			//Audio
			FMODUnity.RuntimeManager.PlayOneShot(impactSFX, transform.position);
			FMODUnity.RuntimeManager.PlayOneShot(hurtSFX, transform.position);

			//Trigger Shader & Knockback & Animations
			gameObject.ExecuteAcrossAndDown<IMeshEffects>((effects, target) => effects.ImpactFlash(3));
			// Knockback 3 here, against 1 in ImpactEffect, is the only difference between the two
			// methods.
			gameObject.ExecuteUp<IMove>((move, target) => move.Knockback(3f));
			gameObject.ExecuteUp<IAnimator>((animator, target) => animator.TriggerImpactAnimation());

			//Instantiate And Destroy Impact Effect
			gameObject.InstantiateChildThenDestroy(impactEffect);					
		}

		//Final Impact Effect
		public void FinalImpactEffect()
		{
			//Audio
			FMODUnity.RuntimeManager.PlayOneShot(impactSFX, transform.position);
			FMODUnity.RuntimeManager.PlayOneShot(deathSFX, transform.position);

			//Trigger Shader & Knockback & Animations
			gameObject.ExecuteAcrossAndDown<IMeshEffects>((effects, target) => effects.ImpactFlash(2));
			gameObject.ExecuteUp<IMove>((move, target) => move.Knockback(3f));	
			gameObject.ExecuteUp<IAnimator>((animator, target) => animator.TriggerFinalImpactAnimation());

			//Instantiate And Destroy Final Impact Effect
			gameObject.InstantiateChildThenDestroy(finalImpactEffect);	
		}

		public override void Reset()
		{
			
		}
	}
}
