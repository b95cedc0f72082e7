/*
 * Adjusts a rain particle effect to the plane's speed each fixed step. Faster flight makes the
 * drops stream faster, moves the emitter further along local z and up, and brings particle alpha
 * down toward its original values.
 */
using System;
using UnityEngine;

[Serializable]
public class RainEffect : MonoBehaviour
{
	public PlaneMovement planeMovement;

	private ParticleEmitter particle;

	private ParticleSystem system;

	private ParticleAnimator animator;

	private float[] origAlphas;

	public RainEffect()
	{
		origAlphas = new float[5];
	}

	public virtual void Start()
	{
		particle = (ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter));
		system = (ParticleSystem)gameObject.GetComponent(typeof(ParticleSystem));
		animator = (ParticleAnimator)gameObject.GetComponent(typeof(ParticleAnimator));
		// origAlphas holds five entries, so an animator with more than five colours throws here.
		for (int i = 0; i < animator.colorAnimation.Length; i++)
		{
			origAlphas[i] = animator.colorAnimation[i].a;
		}
	}

	public virtual void FixedUpdate()
	{
		if (planeMovement)
		{
			// Example: plane speed 1000 gives 40, emitter z 0 raised to the floor of 10, y 22 and
			// alpha scale 1.25. The cap of 185 is reached at speed 8250.
			float rainSpeed = (planeMovement.speed * 0.02f) + 20;
			rainSpeed = Mathf.Min(rainSpeed, 185f);
			Vector3 velocity = particle.localVelocity;
			velocity.z = -rainSpeed;
			particle.localVelocity = velocity;
			float offsetZ = rainSpeed - 40;
			offsetZ = Mathf.Clamp(offsetZ, 10f, offsetZ);
			Vector3 position = gameObject.transform.localPosition;
			position.z = offsetZ;
			gameObject.transform.localPosition = position;
			position = gameObject.transform.localPosition;
			position.y = Mathf.Clamp(rainSpeed * 0.55f, 20f, 70f);
			gameObject.transform.localPosition = position;
			Color[] colorAnimation = animator.colorAnimation;
			int i = 0;
			for (; i < animator.colorAnimation.Length; i++)
			{
				// Alpha is computed from the stored originals, so it does not compound across
				// steps.
				float alphaScale = Mathf.Clamp(50 / rainSpeed, 1f, 2f);
				colorAnimation[i].a = origAlphas[i] * alphaScale;
			}

			animator.colorAnimation = colorAnimation;
		}
	}

	public virtual void Main()
	{
	}
}
