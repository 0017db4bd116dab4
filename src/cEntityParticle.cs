/*
 * Wraps a particle system so it starts stopped and cleared, and on Play moves itself under
 * m_ParentAt before emitting.
 */
using UnityEngine;

public class cEntityParticle : MonoBehaviour {
	#region *** variables

	public Transform m_ParentAt;
	public bool m_KeepPositionAfterReparent;
	public bool m_ResetRotationTo0AfterReParent = true;
	private ParticleSystem m_ParticleSystem;
	private Vector3 m_OriginalScale;
	#endregion

	#region *** flow control
	public void Start() {
		m_ParticleSystem = GetComponent<ParticleSystem>();
		if (m_ParticleSystem) {
			m_ParticleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
		}
		m_OriginalScale = transform.localScale;
	}

	public void Play() {
		// The parent check means the move happens only on the first Play.
		if (m_ParentAt != null && transform.parent != m_ParentAt) {
			Vector3 previous = transform.position;
			transform.parent = m_ParentAt;
			if (m_KeepPositionAfterReparent) {
				transform.position = previous;
			}
			if (m_ResetRotationTo0AfterReParent) {
				transform.eulerAngles = Vector3.zero;
			}
			// Assigning transform.parent keeps world scale by changing localScale, so the scale
			// recorded in Start is restored to make the effect scale with its new parent.
			transform.localScale = m_OriginalScale;
		}
		if (m_ParticleSystem) {
			m_ParticleSystem.Play();
		}
	}

	#endregion

	#region *** variables

	#endregion

	#region *** basic tinting
	#endregion
}
