/*
 * Holds an inspector-assigned sprite array; Awake logs a fixed message five times, the last noting
 * whether sprite 0 is non-null.
 */
using UnityEngine;

public class cSpriteContainer : MonoBehaviour {
    public Sprite[]     m_Sprites;

    public void Awake() {
        cUtil.log("SPRITE CONTAINE THING");
        cUtil.log("SPRITE CONTAINE THING");
        cUtil.log("SPRITE CONTAINE THING");
        cUtil.log("SPRITE CONTAINE THING");
        cUtil.log("SPRITE CONTAINE THING, sprite 0=" + (m_Sprites[0] != null).ToString());
    }
}
