/*
 * Holds one card's definition: its name, element, level, rarity and stats, plus an artwork sprite
 * loaded lazily by name through cSpawnManager.
 */
using UnityEngine;

public class cCardData
{
	public UnityEngine.Sprite getSprite_Artwork()
	{
		// Loads at most once. After a failed load the attempt flag stays set, and destroySprite
		// resets it only when a sprite exists, so no retry happens.
		if (this.mSprite_Artwork == null && !this.mSprite_Artwork_HasAttemptedLoad)
		{
			this.mSprite_Artwork = cSpawnManager.getSprite_CardArtwork(ref this.mSprite_ArtworkName_ToLoad);
			this.mSprite_Artwork_HasAttemptedLoad = true;
			if (this.mSprite_Artwork == null)
			{
				cUtil.log(cTextCol.red("ERROR! Card artwork could not be loaded! Name=" + this.mSprite_ArtworkName_ToLoad));
			}
		}
		return this.mSprite_Artwork;
	}

	public void destroySprite()
	{
		if (this.mSprite_Artwork != null)
		{
			this.mSprite_Artwork = null;
			this.mSprite_Artwork_HasAttemptedLoad = false;
		}
	}

	public string getName()
	{
		return this.mName;
	}

	public string getName_WithRarity_ColorAndQuotes()
	{
		// Rarity 0 is normal, 1 is framed, and any other value is shown as shiny.
		if (this.mBaseRarity == 0)
		{
			return cTextCol.goldDull("'" + this.mName + "'");
		}
		if (this.mBaseRarity == 1)
		{
			return cTextCol.gold("'(Framed) " + this.mName + "'");
		}
		return cTextCol.blueIce("'(Shiny) " + this.mName + "'");
	}

	public string getName_RarityOnly()
	{
		if (this.mBaseRarity == 0)
		{
			return cTextCol.goldDull("Normal");
		}
		if (this.mBaseRarity == 1)
		{
			return cTextCol.gold("Framed");
		}
		return cTextCol.blueIce("Shiny");
	}

	public cCardData getBaseCard_Rarity0()
	{
		return this;
	}

	public string mName;

	public int mIndexInDatabase;

	public cElementData mElement;

	private UnityEngine.Sprite mSprite_Artwork;

	private bool mSprite_Artwork_HasAttemptedLoad;

	public string mSprite_ArtworkName_ToLoad;

	public int mBaseLevel;

	public int mBaseRarity;

	public int[] mStat;

	public bool m_IsGeneric;
}
