/*
 * An asset created from the editor menu that holds one sprite per number. GetSafe returns null for
 * a negative or too-large number, or when no array is assigned.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/SpriteNumbers", order = 1)]
public class cSprite_NumerCount : ScriptableObject
{

   public Sprite[] m_Numbers;

   public Sprite GetSafe(int number)
    {
        if (number >= 0)
        {
            if (m_Numbers != null)
            {
                if (number < m_Numbers.Length)
                {
                    return m_Numbers[number];
                }
            }
        }
        return null;
    }

}
