/*
 * Plain data copies of sprite renderer and transform settings, plus a UI component sizing Text
 * font and anchors from screen height and a percentage rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualSpriteRenderer
{
	public Sprite		sprite;
	public Material		material;

	public bool			flipX;
	public bool			flipY;
	public Color		color = Color.white;

	
	
	public VirtualSpriteRenderer( SpriteRenderer spriteRenderer )
	{
		this.Set( spriteRenderer );
	}

	public VirtualSpriteRenderer()
	{
	}

	public void Set( SpriteRenderer spriteRenderer )
	{
		sprite		= spriteRenderer.sprite;
		flipX		= spriteRenderer.flipX;
		flipY		= spriteRenderer.flipY;
		// sharedMaterial is read, so no per-renderer material instance is created.
		this.material	= spriteRenderer.sharedMaterial;
		this.color 	= spriteRenderer.color;
	}
};

public class VirtualTransform
{
	public Vector3	position;
	public Vector3	lossyScale;
	public Quaternion rotation;

	public VirtualTransform()
	{
		position = new Vector3(0,0,0);
		lossyScale = new Vector3(1,1,1);
		rotation = Quaternion.Euler(0, 0, 0);
	}
};

[ExecuteInEditMode]
public class UITextScale : MonoBehaviour
{
	public float	ratio = 10;
	public Rect		rect = new Rect(0,0,100,100);

	Text 			text;
	RectTransform	rectTransform;

	void	Start ()
	{
		text		= GetComponent<Text>();
		rectTransform	= GetComponent<RectTransform>();
		Update();
	}
	
	void Update ()
	{
		// ratio is a percent of screen height: 10 on a 1080 pixel screen gives font size 108.
		text.fontSize = (int)((float)Screen.height * (ratio/100));

		// rect is in percent, so (0,0,100,100) anchors across the whole parent.
		rectTransform.anchorMin = rect.min/100;
		rectTransform.anchorMax = rect.max/100;
	}
};
