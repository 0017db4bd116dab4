/*
 * Float-based counterpart of cRect with float setters, truncating int getters, a float string
 * format, and point and overlap tests. It also derives from cData, so it can be held in a
 * cDataContainer.
 */
using UnityEngine;

public class cRectFloat : cData {
	public Rect mRect;


	/// <summary>
	/// Defaults to an empty rect at the origin, unlike cRect's 10 by 10.
	/// </summary>
	public cRectFloat (float xIn=0, float yIn=0, float wIn=0, float hIn=0) {
		mRect.Set(xIn, yIn, wIn, hIn);
	}
	public void set (float xIn, float yIn) {
		mRect.Set(xIn, yIn, mRect.width, mRect.height);
	}
	public void set (float xIn, float yIn, float wIn, float hIn) {
		mRect.Set(xIn, yIn, wIn, hIn);
	}
	public void setX(float valIn) {
		mRect.Set(valIn, mRect.y, mRect.width, mRect.height);
	}
	public void setY(float valIn) {
		mRect.Set(mRect.x, valIn, mRect.width, mRect.height);
	}
	public void setW(float valIn) {
		mRect.Set(mRect.x, mRect.y, valIn, mRect.height);
	}
	public void setH(float valIn) {
		mRect.Set(mRect.x, mRect.y, mRect.width, valIn);
	}

	/// <summary>
	/// Truncates toward zero, like cRect's int getters.
	/// </summary>
	public int getXInt() {
		return (int)mRect.x;
	}
	public int getYInt() {
		return (int)mRect.y;
	}
	public int getWInt() {
		return (int)mRect.width;
	}
	public int getHInt() {
		return (int)mRect.height;
	}
	public float getXFloat() {
		return mRect.x;
	}
	public float getYFloat() {
		return mRect.y;
	}
	public float getWFloat() {
		return mRect.width;
	}
	public float getHFloat() {
		return mRect.height;
	}
	public int getHalfWInt() {
		return (int)((mRect.width) * 0.5f);
	}
	public int getHalfHInt() {
		return (int)((mRect.height) * 0.5f);
	}
	public float getHalfWFloat() {
		return (mRect.width) * 0.5f;
	}
	public float getHalfHFloat() {
		return (mRect.height) * 0.5f;
	}
	public int getXMaxInt() {
		return (int)mRect.xMax;
	}
	public int getYMaxInt() {
		return (int)mRect.yMax;
	}
	public float getXMaxFloat() {
		return mRect.xMax;
	}
	public float getYMaxFloat() {
		return mRect.yMax;
	}

	/// <summary>
	/// Despite the float storage, the position is cut to whole numbers first, so x 2.5 moved by 1
	/// becomes 3.
	/// </summary>
	public void moveBy(int xIn, int yIn) {
		set((int)mRect.x + xIn, (int)mRect.y + yIn);
	}
	
	/// <summary>
	/// Takes all four values from a cRect, fractions included.
	/// </summary>
	public void copy(cRect rectIn) {
		mRect.Set(rectIn.mRect.x, rectIn.mRect.y, rectIn.mRect.width, rectIn.mRect.height);
	}
	
	/// <summary>
	/// Only a float string form exists here; parseFromStringAsFloats reads it back in the same x,
	/// y, width, height order.
	/// </summary>
	public string toStringAsFloats() {
		string stringToReturn = "";
		cUtil.subDataFloat(ref stringToReturn, getXFloat(), 'ï');
		cUtil.subDataFloat(ref stringToReturn, getYFloat(), 'ï');
		cUtil.subDataFloat(ref stringToReturn, getWFloat(), 'ï');
		cUtil.subDataFloat(ref stringToReturn, getHFloat(), 'ï');
		return stringToReturn;
	}
	public void parseFromStringAsFloats(ref string stringIn) {
		float x = cUtil.parseSubFloat(ref stringIn, "ï");
		float y = cUtil.parseSubFloat(ref stringIn, "ï");
		float w = cUtil.parseSubFloat(ref stringIn, "ï");
		float h = cUtil.parseSubFloat(ref stringIn, "ï");
		set(x, y, w, h);
	}
	
	/// <summary>
	/// Inclusive on the minimum edges and exclusive on xMax and yMax, as Unity's Rect.Contains is.
	/// </summary>
	public bool collision_Point(float xIn, float yIn) {
		return mRect.Contains(new Vector2(xIn, yIn));
	}
	public bool collision_Point(Vector2 v2In) {
		return collision_Point(v2In.x, v2In.y);
	}
	
	 
	/// <summary>
	/// Only accepts another cRectFloat, and touching edges do not count as overlap.
	/// </summary>
	public bool collision_Rect(cRectFloat rectIn) {
		return mRect.Overlaps(rectIn.mRect);
	}
}
