/*
 * A collectible that is pushed up while inside the UFO beam layer, otherwise hops at random, and
 * on colliding with an entity or mount runs its cScriptableAction; a successful action plays the
 * collect sound and destroys the pickup.
 */
using UnityEngine;

public class c2DSideScroller_Pickup : MonoBehaviour
{
	private bool		mIsInUFOBeam;
	public bool			m_DoGravity = true;
	private Rigidbody2D		mRigidBody;
	public DBAudioSFX_SO.enumMapObject	m_SFXOnCollect;
	public Sprite		m_FullmapIcon;
	
	void	Awake()
	{
		mRigidBody = GetComponent<Rigidbody2D>();
	}
	public void requestDelete()
	{
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (c.gameObject.layer == cGameSettings.LAYER_UFOBEAM)
		{
			mIsInUFOBeam = true;
		}
	}

	void OnTriggerExit2D(Collider2D c)
	{
		if (c.gameObject.layer == cGameSettings.LAYER_UFOBEAM)
		{
			mIsInUFOBeam = false;
		}
	}

	void	OnCollisionEnter2D( Collision2D c )
	{
		if (c.gameObject.GetComponent<cEntity>() != null)
			collisionProcess(c.gameObject.GetComponent<cEntity>());
		else if (c.gameObject.GetComponent<cMount>() != null)
		{
			// A mount hands on its rider entity, which may be null; collisionProcess skips null.
			cEntity	m = c.gameObject.GetComponent<cMount>().mEntity;
			collisionProcess(m);
		}
	}

	void	collisionProcess( cEntity e )
	{
		cScriptableAction	scrAction = GetComponent<cScriptableAction>();
		if (e != null && scrAction != null)
		{
			if (scrAction.process( e, e.mControlledByPlayer, e ) )
			{
				cAudioSFX.play( m_SFXOnCollect, cUtil.randomFloat(0.9f, 1) );
				requestDelete();
			}
		}
	}

	public void Update()
	{
		if (mIsInUFOBeam)
		{
			// Scaled by frame time, so the beam lift stays about 140 per second whatever the frame
			// rate.
			mRigidBody.AddForce( Vector2.up * 140 * Time.deltaTime );
		}else
		{
			//Squidge and squidge
			if (m_DoGravity && cUtil.isUniversalTimeActiveThisFrame_250ms() && cUtil.randomChance(0.24f))
			{
				// Fires only on frames the 250 ms check passes, and then with a 24 percent chance.
				mRigidBody.AddForce( Vector2.up * new Vector2( cUtil.randomFloat( -0.3f, 0.3f ), 1 ) * 10 );
			}
		}
	}
}
