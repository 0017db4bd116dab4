/*
 * Queues glow and glitch changes for the renderer material of the AllIn1Shader object and applies
 * them in the next Update, so callers may request values at any time. A negative request value
 * means nothing is pending for that setting.
 */
using UnityEngine;

public class cAllShaderHelper : MonoBehaviour
{
    public AllIn1Shader mAllIn1Shader;
    float mRequest_GlowVal = -1f;
    cColor mRequest_GlowCol = null;
    const float MAX_GLOWAMOUNT = 100f;

    float mRequest_GlitchAmount = -1f;
    float mRequest_GlitchSize = -1f;

    const float MAX_GLITCHAMOUNT = 20f;
    const float MAX_GLITCHSIZE = 5f;

    bool mRequest_Active = false;

    /// <summary>
    /// Queues glow and glitch amount as 0 and drops any pending glow colour; glitch size is not
    /// queued.
    /// </summary>
    public void resetToAllOff()
    {
        this.mRequest_GlowVal = 0f;
        this.mRequest_GlowCol = null;

        this.mRequest_GlitchAmount = 0f;

        this.mRequest_Active = true;
    }

    private Material getMaterial()
    {
        return mAllIn1Shader.gameObject.GetComponent<Renderer>().material;
    }

    public void setGlow(float valIn)
    {
        mRequest_GlowVal = valIn;
        this.mRequest_Active = true;
    }

    public void setGlow(float valIn, cColor colIn)
    {
        mRequest_GlowVal = valIn;
        this.mRequest_GlowCol = colIn;
        this.mRequest_Active = true;
    }

    public void setGlow(cColor colIn)
    {
        this.mRequest_GlowCol = colIn;
        this.mRequest_Active = true;
    }

    /// <summary>
    /// The default size of -1 queues no size change.
    /// </summary>
    public void setGlitch(float amountIn, float sizeIn = -1)
    {
        this.mRequest_GlitchAmount = amountIn;
        this.mRequest_GlitchSize = sizeIn;
        this.mRequest_Active = true;
    }

    public void Update()
    {
        if (this.mRequest_Active == false)
            return;

        Material mainmat = getMaterial();
        // mRequest_Active stays true, so the pending requests are retried next frame.
        if (mainmat == null)
        {
            cUtil.log("material is null..");
            return;
        }

        if (this.mRequest_GlowVal >= 0f)
        {
            // Values above 1 are capped and then scaled, so 0.5 gives 50 and 3 gives 100. Each
            // request is reset to -1 after it is written, so it is applied only once.
            mainmat.SetFloat("_Glow", Mathf.Min(this.mRequest_GlowVal, 1) * MAX_GLOWAMOUNT);
            mRequest_GlowVal = -1f;
        }

        if (mRequest_GlowCol != null)
        {
            mainmat.SetColor("_GlowColor", this.mRequest_GlowCol.mColor);
            mRequest_GlowCol = null;
        }

        if (this.mRequest_GlitchAmount >= 0f)
        {
            mainmat.SetFloat("_GlitchAmount", Mathf.Min(this.mRequest_GlitchAmount, 1) * MAX_GLITCHAMOUNT);
            mRequest_GlitchAmount = -1f;
        }

        if (this.mRequest_GlitchSize >= 0f)
        {
            mainmat.SetFloat("_GlitchSize", Mathf.Min(this.mRequest_GlitchSize, 1) * MAX_GLITCHSIZE);
            mRequest_GlitchSize = -1f;
        }

        this.mRequest_Active = false;
    }


}
