/*
 * Base for a particle effect that is switched on and off as a whole. setActive plays the particle
 * system and toggles the GameObject, and when the particles stop the effect turns itself off,
 * which lets the pooling subclasses reuse it.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;

public class cQuickEffect : MonoBehaviour
{
	protected ParticleSystem mParticleSystem;
	protected SortingGroup mSortingGroup;

	protected bool mIsActive;
	/// <summary>
	/// Makes sure the first setActive call is always applied, even when it asks for false and
	/// mIsActive already holds its default false.
	/// </summary>
	protected bool mIsActive_HasBeenSet;

	public void Awake()
	{
		mParticleSystem = GetComponent<ParticleSystem>();
		mSortingGroup = GetComponent<SortingGroup>();
	}
	public void setActive(bool valIn)
	{
		if (valIn == mIsActive && mIsActive_HasBeenSet) return;
		mIsActive_HasBeenSet = true;
		mIsActive = valIn;

		if (valIn && mParticleSystem) mParticleSystem.Play();
		gameObject.SetActive(valIn);
	}

	public void OnParticleSystemStopped()
	{
		// Clears mIsActive, which the subclass pools check when they look for a free instance.
		setActive(false);
	}
}
