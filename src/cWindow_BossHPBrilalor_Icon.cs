/*
 * Turns one boss status icon on or off by enabling its Image, and requests a fade when it turns on
 * or is first synced.
 */
using UnityEngine;
using UnityEngine.UI;

public class cWindow_BossHPBrilalor_Icon : MonoBehaviour
{
    public Image m_Image;
    public cGUIModule_CanvasGroupFader m_Fader;


    private void Awake()
    {
    }


    public void Set(bool active, bool firstTime)
    {
        // Turning the icon off only disables the image, without requesting a fade.
        if ((active && !m_Image.enabled) || firstTime)
        {
            m_Fader.requestFade();
        }

        m_Image.enabled = active;
    }
}
