/*
 * A dial turned by missile hits. Each hit pushes its Rigidbody2D, and Update turns the angular
 * velocity into m_CurrentValue, clamped to 0 to 1. That value lerps m_AffectedPlatform from its
 * starting position toward m_TargetPos. Angular velocity stays within ±m_MaxVelocity, and reaching
 * either end stops the spin.
 */
using UnityEngine;

public class cMapObjectType_Dial : cMapObjectType
{
	/// <summary>
	/// Update uses this same factor as the literal 0.003f.
	/// </summary>
	public const float VALUE_MOD_MULT_BASE = 0.003f;

	[Range(0f, 1f)]
	public float m_CurrentValue;

	public float m_ValueEffectSpeed = 1f;

	public float m_BulletForceMult = 10f;

	public float m_MaxVelocity = 120f;

	public Rigidbody2D m_RigidBody;

	public Transform m_AffectedPlatform;

	public Transform m_TargetPos;

	[System.NonSerialized]
	public Vector3 m_TargetPosition;

	[System.NonSerialized]
	public Vector3 m_OriginalPosition;

	public void Awake()
	{
		base.Awake();
		if (m_AffectedPlatform)
		{
			// Both end points are captured before physics_SyncPos, which needs them to place the
			// platform for the starting value.
			m_OriginalPosition = m_AffectedPlatform.transform.position;
		}
		if (m_TargetPos)
		{
			m_TargetPosition = m_TargetPos.position;
		}
		physics_SyncPos();
	}

	public void OnValidate()
	{
		if (m_RigidBody == null)
		{
			m_RigidBody = base.transform.GetComponent<Rigidbody2D>();
		}
	}

	public override void missle_ProcessHit(cMissle m, out bool shouldDestroyAfter)
	{
		shouldDestroyAfter = true;
		// The force is the missile's direction times its move speed times m_BulletForceMult. It is
		// applied at the missile's position, so a hit off the centre of mass gives torque.
		m_RigidBody.AddForceAtPosition(m.mDirection.mVector2 * m.mBehaviour_MoveSpeed * m_BulletForceMult, m.transform.position);
		physics_EnsureVelocityBounds();
	}

	public void physics_EnsureVelocityBounds()
	{
		if (m_RigidBody.angularVelocity > m_MaxVelocity)
		{
			m_RigidBody.angularVelocity = m_MaxVelocity;
		}
		if (m_RigidBody.angularVelocity < 0f - m_MaxVelocity)
		{
			m_RigidBody.angularVelocity = 0f - m_MaxVelocity;
		}
	}

	public void physics_SyncPos()
	{
		if (m_AffectedPlatform != null)
		{
			m_AffectedPlatform.transform.position = Vector3.Lerp(m_OriginalPosition, m_TargetPosition, m_CurrentValue);
		}
	}

	public void Update()
	{
		base.Update();
		physics_EnsureVelocityBounds();
		float currentValue = m_CurrentValue;
		// Example: angular velocity 100, deltaTime 0.02 and speed 1 give 100 × 0.02 × 1 × 0.003 =
		// 0.006 per frame.
		m_CurrentValue += m_RigidBody.angularVelocity * Time.deltaTime * m_ValueEffectSpeed * 0.003f;
		// Reaching either end zeroes the spin, so the dial does not keep pushing against the
		// limit.
		if (m_CurrentValue < 0f)
		{
			m_RigidBody.angularVelocity = 0f;
			m_CurrentValue = 0f;
		}
		else if (m_CurrentValue > 1f)
		{
			m_RigidBody.angularVelocity = 0f;
			m_CurrentValue = 1f;
		}
		// The platform moves only when the value changed this frame.
		if (currentValue != m_CurrentValue)
		{
			physics_SyncPos();
		}
	}
}
