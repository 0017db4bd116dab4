/*
 * Stops the linked projectile as soon as any 2D trigger collider enters this object's trigger.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class cProjectileWallChecker : MonoBehaviour
{
	public cProjectile mLinkedProjectile;
	private void OnTriggerEnter2D(Collider2D c)
	{
		mLinkedProjectile.mDirection = Vector3.zero;
		mLinkedProjectile.mSpeedMult = 0f;
	}
}
