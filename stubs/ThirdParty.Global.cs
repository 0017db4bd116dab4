// Stand-in for the 2D lighting package (LightingManager2D, LightingSpriteRenderer2D) and the AllIn1
// sprite shader package (AllIn1Shader): components that keep the state callers set; nothing is lit or drawn.
using UnityEngine;

public class LightingManager2D : MonoBehaviour
{
    // The live manager in the scenes, set when one wakes and cleared when it goes; null while none exists.
    public static LightingManager2D instance;

    // Colour of the unlit darkness laid over the scene.
    public Color darknessColor = new Color(0f, 0f, 0f, 1f);

    void Awake()
    {
        if (instance == null) instance = this;
    }

    void OnDestroy()
    {
        if (ReferenceEquals(instance, this)) instance = null;
    }
}

// A light drawn from a sprite: tint, opacity and a size multiplier.
public class LightingSpriteRenderer2D : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    public float alpha = 1f;
    public Vector2 offsetScale = new Vector2(1f, 1f);
}

public class AllIn1Shader : MonoBehaviour
{
}
