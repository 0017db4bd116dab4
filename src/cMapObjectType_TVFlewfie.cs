/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */

using UnityEngine;

/// <summary>
/// One digit of a code puzzle. Each time its switch turns on, the digit steps up by one, plays
/// feedback and notifies its container, which checks the full code. Once the container reports
/// completion, further switch changes are ignored, and DoComplete recolors the digit.
/// </summary>
public class cMapObjectType_TVFlewfie : cMapObjectType
{
    public SpriteRenderer m_Sprite_Number;
    public cSprite_NumerCount m_NumberCount;
    [HideInInspector]
    public int m_CurrentNumber;
    public int m_StartingNumber = 4;
    public cMapObjectType_TVFlewfie_Container m_Container;
    public cValorJuice m_Juice;
    public Color m_NumberColorOnComplete;

    public void OnValidate()
    {
        // Changing any inspector value in the editor resets the digit to its starting number and
        // refreshes the sprite.
        m_CurrentNumber = m_StartingNumber;
        Text_SyncCount();
    }

    public void DoComplete()
    {
        if (m_Juice)
        {
            m_Juice.Play();
        }
        if (m_Sprite_Number)
        {
            m_Sprite_Number.color = m_NumberColorOnComplete;
        }
    }

    public void ModifyNumber(int modAmountIn)
    {
        //  Mod
        m_CurrentNumber += modAmountIn;

        //  Ensure in-range (1-9)
        if (m_CurrentNumber > 9)
        {
            // Digits run from 1 to 9 with no zero, so 9 plus 1 becomes 1 and 1 minus 1 becomes 9.
            // Only one overshoot is folded back, so adding 12 to 5 gives 1.
            m_CurrentNumber = 1;
        }
        else if (m_CurrentNumber < 1)
        {
            m_CurrentNumber = 9;
        }

        //  Sync text
        Text_SyncCount();
    }

    public void Text_SyncCount(bool fromInspectorEditor = false)
    {
        if (m_Sprite_Number == null || m_NumberCount == null)
        {
            return;
        }


        // Both references must be set, or the sprite keeps its previous image.
        m_Sprite_Number.sprite = m_NumberCount.GetSafe(m_CurrentNumber);
    }


    public override void switch_NotifySwitchValueChanged(bool fromInit = false)
    {
        //  If container indicates complete, break un-safely!
        if (m_Container.IsComplete())
        {
            return;
        }

        //  Switch turned on? process num change
        if (switch_IsActivated())
        {
            ModifyNumber(1);
            //  Juice!
            if (m_Juice)
            {
                m_Juice.Play();
            }
            PlaySFX(true);

            //  Notify code change
            m_Container.Notify_TVChanged();
        }
    }
}
