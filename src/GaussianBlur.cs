/*
 * Blurs the camera image: it is scaled into temporary textures sized by DownSample, passed through
 * material m, and blitted out; without a material the image is copied unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GaussianBlur : MonoBehaviour
{
	public Material		m;

	[Range(0.1f, 1f)]
	public float		DownSample;

	public void	setValue( float valIn )
	{
		// Inverted input: 0.3 gives DownSample 0.7, later clamped to 0.1–1.
		DownSample = 1 - valIn;
	}

	void OnRenderImage( RenderTexture source, RenderTexture destination )
	{
		if (m == null)
		{
			Graphics.Blit( source, destination );
			return;
		}

		DownSample = Mathf.Clamp( DownSample, 0.1f, 1f );

		// E.g. a 1920 wide source at 0.5 gives 960; the cast truncates.
		int		width	= (int)(source.width * DownSample);
		int		height	= (int)(source.height * DownSample);

		RenderTexture	bufferA = RenderTexture.GetTemporary( width, height, 0, source.format );
		RenderTexture	bufferB = RenderTexture.GetTemporary( width, height, 0, source.format );

		Graphics.Blit( source, bufferA );

		if (!cUtil.isMobile())
		{
			for (int pass = 0; pass < 1; pass++)
			{
				Graphics.Blit( bufferA, bufferB, m );
				Graphics.Blit( bufferB, bufferA, m );
			}
		}

		Graphics.Blit( bufferA, destination, m );

		RenderTexture.ReleaseTemporary( bufferA );
		RenderTexture.ReleaseTemporary( bufferB );
	}
}
