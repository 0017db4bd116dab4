/*
 * Caches a particle system and emits single particles on request at given positions; clearAll
 * removes every live particle. Awake must run before the other methods are used.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class cQuickEffectManualEmit : MonoBehaviour
{
	protected ParticleSystem mParticleSystem;
	private ParticleSystem.EmissionModule mEmission;
	private ParticleSystem.EmitParams mEmissionParams;
	protected bool mIsActive;
	protected bool mIsActive_HasBeenSet;

	public void Awake()
	{
		mParticleSystem = GetComponent<ParticleSystem>();
		mEmission = mParticleSystem.emission;
		mEmissionParams = new ParticleSystem.EmitParams();
	}

	public void clearAll()
	{
		mParticleSystem.Clear();
	}

	protected void requestEmit_Instance(Vector3 positionIn)
	{
		print("spark at " + positionIn);
		mEmissionParams.position = positionIn;

		// The shape module's sampled point is added to the given position, so each particle can
		// spread around it.
		mEmissionParams.applyShapeToPosition = true;

		mParticleSystem.Emit(mEmissionParams, 1);
	}
}
