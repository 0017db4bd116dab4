/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */

using UnityEngine;

/// <summary>
/// Rotates a separate transform by a quarter turn each time its switch turns on. The switch handler
/// only moves the target of a rotation changer that Start creates. Update steps that changer
/// linearly and copies its current angle onto m_RotatingTransform when updateLinear reports true.
/// </summary>
public class cMapObjectType_RotatingObstacle_FromButton : cMapObjectType
{
    public bool mClockwise = true;
    public float mRotationSpeed = 1f;
    private const float ROT_SPEED_BASE = 50f;

    //  Juice
    public cValorJuice m_Juice;
    public Transform m_RotatingTransform;
    private cPercChanger_Rotation mPercChanger_Rotation;


    public void Start()
    {
        mPercChanger_Rotation = new cPercChanger_Rotation(0f, ROT_SPEED_BASE * mRotationSpeed, 0.2f);
    }

    public override void switch_NotifySwitchValueChanged(bool fromInit = false)
    {
        //  ONLY turn if switch is ON
        if (!switch_IsActivated())
        {
            //  ACTIVE ONLY!
            return;
        }

        //  ROTATE 90degrees! Set target!
        if (!fromInit)
        {
            PlaySFX(true);
        }
        // The new target is built from the current angle, not the previous target. Clockwise from
        // 0 gives -90, and a second press when it has reached -45 gives -135. The init call also
        // sets a target, only without sound.
        mPercChanger_Rotation.setTarget(mPercChanger_Rotation.mCurrent + (mClockwise ? -90 : 90));
        if (m_Juice)
        {
            m_Juice.Play();
        }
    }

    public void Update()
    {
        base.Update();


        //  Rotate
        if (mPercChanger_Rotation.updateLinear(Time.deltaTime))
        {
            m_RotatingTransform.rotation = Quaternion.AngleAxis(mPercChanger_Rotation.mCurrent, Vector3.forward);
        }
    }
}
