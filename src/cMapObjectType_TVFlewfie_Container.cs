/*
 * -------------------- CODE STATUS --------------------
 * CODE IS ACTIVE!
 * -----------------------------------------------------
 *
 */

using UnityEngine;

/// <summary>
/// Collects child digit TVs and checks whether their digits, read in child order, spell
/// m_CorrectCode. Each TV calls Notify_TVChanged after changing. The first match sets
/// m_HasCompleted, fires every affected object's switch as the main player's controlled entity, and
/// has each TV show its completed look. After that the TVs stop notifying, so completion happens
/// once per instance.
/// </summary>
public class cMapObjectType_TVFlewfie_Container : cMapObjectType
{
    public int m_CorrectCode = 235;
    public cMapObjectType_TVFlewfie[] m_TVs;
    [System.NonSerialized]
    public bool m_HasCompleted;
    public cMapObjectType[] m_AffectedObjects;

    public void OnValidate()
    {
        //  Fetch TVs
        m_TVs = new cMapObjectType_TVFlewfie[transform.childCount];
        // A child without the TV component leaves a null slot, which the later loops skip.
        for (int i=0; i<m_TVs.Length; i++)
        {
            m_TVs[i] = transform.GetChild(i).GetComponent<cMapObjectType_TVFlewfie>();
        }

        //  Set parent
        for (int i = 0; i < m_TVs.Length; i++)
        {
            if (m_TVs[i] != null)
            {
                m_TVs[i].m_Container = this;
            }
        }
    }


    public bool IsComplete()
    {
        return m_HasCompleted;
    }

    public void Notify_TVChanged()
    {
        string tvstring = "";
        for (int i=0; i<m_TVs.Length; i++)
        {
            if (m_TVs[i] != null)
            {
                tvstring += m_TVs[i].m_CurrentNumber;
            }
        }

        // Digits are joined as text, so TVs showing 2, 3 and 5 give "235", which matches the
        // default. Null slots are skipped and shorten the string.
        if (tvstring == m_CorrectCode.ToString())
        {
            PlaySFX(true);
            m_HasCompleted = true;


            //  Turn on affected switches
            if (m_AffectedObjects != null)
            {
                for (int i=0; i<m_AffectedObjects.Length; i++)
                {
                    if (m_AffectedObjects[i] != null)
                    {
                        cGameChanger.switch_ProcessSwitch(cPlayer.getMainPlayer().mCurrentlyControllingEntity, m_AffectedObjects[i]);
                    }
                }
            }


            //  Set tvs to orange color
            for (int i = 0; i < m_TVs.Length; i++)
            {
                if (m_TVs[i] != null)
                {
                    m_TVs[i].DoComplete();
                }
            }
        }
    }
}
