/*
 * Lays out one input hint made of a text label and a key sprite. Set places the hint, fills in its
 * text and sprite, then puts the sprite beside the text on the side given by directionInX. GetW
 * and GetH report the hint's width and height so that several hints can be arranged.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;



public class cGUIModule_InputHelper : MonoBehaviour
{
    public Image m_Image_KeySprite = null;
    public TextMeshProUGUI m_Text = null;
    public float GetW(float keySpriteSpacerIn)
    {
        return (
             Mathf.Abs(m_Text.transform.localPosition.x) +
             Mathf.Abs(m_Text.textBounds.size.x) + Mathf.Abs(keySpriteSpacerIn) +
             (Mathf.Abs(m_Image_KeySprite.sprite != null ? m_Image_KeySprite.sprite.bounds.size.x * 2f * m_Image_KeySprite.transform.localScale.x : 1f))
             );
    }
    public float GetH()
    {
        return (
             -m_Text.transform.localPosition.y +
             m_Text.textBounds.size.y +
             m_Image_KeySprite.sprite.bounds.size.y * m_Image_KeySprite.transform.localScale.y
             );
    }
    public void Set(float posX, float posY, float directionInX, float directionInY, float keySpriteSpacerIn, ref string textIn, Sprite keySpriteIn)
    {
        transform.localPosition = new Vector2(posX, posY);
        gameObject.SetActive(true);
        m_Text.text = textIn;
        m_Image_KeySprite.sprite = keySpriteIn;
        // Forces TextMeshPro to rebuild now so that textBounds reflects the new text; the sprite
        // offset below depends on it.
        m_Text.ForceMeshUpdate();
        m_Image_KeySprite.transform.localPosition = new Vector2(0f +
            (directionInX) * ((-m_Text.transform.localPosition.x) +
            m_Text.textBounds.size.x + keySpriteSpacerIn),
            m_Image_KeySprite.transform.localPosition.y
            );
    }
}
