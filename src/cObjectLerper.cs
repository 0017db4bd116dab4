/*
 * Moves an object between the pose it had at initialisation and a target transform's pose. The
 * blend comes from a 0-to-1 value that a cPercChanger drives toward 0 or 1. Set chooses the end,
 * FixedUpdate advances the value and reapplies the pose, and each child lerper receives the same
 * value. When the object has a Rigidbody2D, the pose goes through MovePosition and MoveRotation.
 */
using UnityEngine;

public class cObjectLerper : MonoBehaviour
{
    public bool m_AnimatePosition = true;

    public bool m_AnimateRotation = true;

    public Transform m_ObjectToAnimate;

    public Transform m_TargetObject;

    private cPercChanger m_PercChanger_Value = new cPercChanger(0.0f, 5.0f, 0.0f);

    // private stuff, just keep the original settings of the object to restore to them later
    private Vector3 m_OriginalPosition;
    private Quaternion m_OriginalRotation;

    private bool m_HasInit = false;

    public bool m_Automatic = false;

    public float m_Animation_SpeedMult = 1.0f;

    private Rigidbody2D m_Rigidbody;

    public cObjectLerper_Child[] m_Children;

    public void Awake()
    {
        FullyInit();
    }

    /// <summary>
    /// Runs only once; the guard stops a second call from multiplying the speed again or
    /// recapturing a pose the object has since left.
    /// </summary>
    public void FullyInit()
    {
        if (m_HasInit) return;
        m_HasInit = true;

        m_PercChanger_Value.mSpeed *= m_Animation_SpeedMult;

        if (m_ObjectToAnimate != null)
        {
            m_OriginalPosition = m_ObjectToAnimate.position;
            m_OriginalRotation = m_ObjectToAnimate.rotation;

            m_Rigidbody = m_ObjectToAnimate.GetComponent<Rigidbody2D>();
        }
    }

    public void OnValidate()
    {
    }

    /// <summary>
    /// With immediately, the value jumps to the target and the pose is applied now; otherwise
    /// FixedUpdate moves it there over time.
    /// </summary>
    public void Set(bool valIn, bool immediately = false)
    {
        m_PercChanger_Value.setTarget(valIn ? 1f : 0f);

        if (immediately)
        {
            m_PercChanger_Value.setCurrent(m_PercChanger_Value.mTarget);
            Animation_Sync();
        }
    }

    private void Animation_Sync()
    {
        if (m_ObjectToAnimate && m_TargetObject)
        {
            //position
            if (m_AnimatePosition)
            {
                if (m_Rigidbody != null)
                {
                    m_Rigidbody.MovePosition(Vector3.Lerp(m_OriginalPosition, m_TargetObject.transform.position, m_PercChanger_Value.mCurrent));
                }
                else
                {
                    m_ObjectToAnimate.transform.position = Vector3.Lerp(m_OriginalPosition, m_TargetObject.transform.position, m_PercChanger_Value.mCurrent);
                }
            }

            //rotation
            if (m_AnimateRotation)
            {
                // MoveRotation on a Rigidbody2D takes a single angle, so only the z Euler angle of
                // the blended rotation is used.
                float zRotTarget = (Quaternion.Lerp(m_OriginalRotation, m_TargetObject.transform.rotation, m_PercChanger_Value.mCurrent).eulerAngles).z;

                if (m_Rigidbody != null)
                {
                    m_Rigidbody.MoveRotation(zRotTarget);
                }
                else
                {
                    m_ObjectToAnimate.transform.rotation = Quaternion.Lerp(m_OriginalRotation, m_TargetObject.transform.rotation, m_PercChanger_Value.mCurrent);
                }
            }
        }

        if (m_Children != null)
        {
            for (int i = 0; i < m_Children.Length; i++)
            {
                if (m_Children[i] != null)
                {
                    m_Children[i].Animation_Sync(m_PercChanger_Value.mCurrent);
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step. The pose is reapplied only
        // while updateLinear returns true; otherwise automatic mode flips the target, 0 to 1 or 1
        // to 0, so the object moves back and forth.
        if (m_PercChanger_Value.updateLinear(Time.deltaTime))
        {
            Animation_Sync();
        }
        else
        {
            if (m_Automatic)
            {
                Set(m_PercChanger_Value.mTarget == 0, false);
            }
        }
    }
}
