/*
 * Moves one transform between its starting world pose and a target transform's current pose, using
 * a 0-to-1 value passed to Animation_Sync. The start pose is captured once on Awake. When the
 * animated object has a Rigidbody2D, movement goes through the physics body instead of the
 * transform.
 */
using UnityEngine;

public class cObjectLerper_Child : MonoBehaviour
{
    public Transform m_ObjectToAnimate;
    public Transform m_TargetObject;
    public bool m_AnimatePosition = true;
    public bool m_AnimateRotation = true;


    private Vector3 m_OriginalPosition;
    private Quaternion m_OriginalRotation;


    private bool m_HasInit;
    private Rigidbody2D m_Rigidbody;
    public void Awake()
    {
        this.FullyInit();
    }

    /// <summary>
    /// The guard captures the start pose only once; later calls keep the first values, even if
    /// m_ObjectToAnimate has changed.
    /// </summary>
    public void FullyInit()
    {
        if (this.m_HasInit == true)
            return;

        this.m_HasInit = true;

        if (this.m_ObjectToAnimate != null)
        {
            this.m_OriginalPosition = this.m_ObjectToAnimate.position;
            this.m_OriginalRotation = this.m_ObjectToAnimate.rotation;
        }
        // The Rigidbody2D is looked up on m_ObjectToAnimate, so physics movement applies to the
        // object being animated.
        m_Rigidbody = this.m_ObjectToAnimate != null ? this.m_ObjectToAnimate.GetComponent<Rigidbody2D>() : null;
    }

    public void OnValidate()
    {
    }

    public void Animation_Sync(float valIn)
    {
        if (this.m_ObjectToAnimate && this.m_TargetObject)
        {
            if (this.m_AnimatePosition)
            {
                if (m_Rigidbody != null)
                {
                    // Vector3.Lerp clamps valIn to 0..1, so moving from (0,0,0) toward a target at
                    // (4,2,0), 0.25 gives (1,0.5,0).
                    m_Rigidbody.MovePosition(Vector3.Lerp(this.m_OriginalPosition, this.m_TargetObject.transform.position, valIn));
                }
                else
                {
                    this.m_ObjectToAnimate.transform.position = Vector3.Lerp(this.m_OriginalPosition, this.m_TargetObject.transform.position, valIn);
                }
            }
            if (this.m_AnimateRotation)
            {
                // The physics path uses only the Z angle of the blended rotation, since
                // Rigidbody2D rotates in the plane.
                float asZRot = Quaternion.Lerp(this.m_OriginalRotation, this.m_TargetObject.transform.rotation, valIn).eulerAngles.z;
                if (m_Rigidbody != null)
                {
                    m_Rigidbody.MoveRotation(asZRot);
                }
                else
                {
                    this.m_ObjectToAnimate.transform.rotation = Quaternion.Lerp(this.m_OriginalRotation, this.m_TargetObject.transform.rotation, valIn);
                }
            }
        }
    }


}
