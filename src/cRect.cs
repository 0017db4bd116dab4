/*
 * Wraps a Unity Rect behind integer setters and paired int or float getters, with separated-string
 * save and load plus point and overlap tests. The int getters truncate the stored floats. toString
 * and parseFromString round-trip whole numbers only, while the AsFloats pair keeps fractions.
 */
using UnityEngine;

public class cRect {
	public Rect mRect;


	/// <summary>
	/// Unlike cRectFloat, a default cRect is 10 by 10 at the origin.
	/// </summary>
	public cRect(int xIn=0, int yIn=0, int wIn=10, int hIn=10) {
		mRect.Set(xIn, yIn, wIn, hIn);
	}
	public void set(int xIn, int yIn) {
		mRect.Set(xIn, yIn, mRect.width, mRect.height);
	}
	public void set(int xIn, int yIn, int wIn, int hIn) {
		mRect.Set(xIn, yIn, wIn, hIn);
	}
	public void setFloats(float xIn, float yIn, float wIn, float hIn) {
		mRect.Set(xIn, yIn, wIn, hIn);
	}
	public void setX(int valIn) {
		mRect.Set(valIn, mRect.y, mRect.width, mRect.height);
	}
	public void setY(int valIn) {
		mRect.Set(mRect.x, valIn, mRect.width, mRect.height);
	}
	public void setW(int valIn) {
		mRect.Set(mRect.x, mRect.y, valIn, mRect.height);
	}
	public void setH(int valIn) {
		mRect.Set(mRect.x, mRect.y, mRect.width, valIn);
	}

	/// <summary>
	/// The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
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
	/// <summary>
	/// Odd sizes round down; for example, width 5 gives 2.
	/// </summary>
	public int getHalfWInt() {
		return (int)(mRect.width * 0.5f);
	}
	public int getHalfHInt() {
		return (int)(mRect.height * 0.5f);
	}
	public float getHalfWFloat() {
		return mRect.width * 0.5f;
	}
	public float getHalfHFloat() {
		return mRect.height * 0.5f;
	}
	/// <summary>
	/// xMax is x plus width, which is the right edge.
	/// </summary>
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
	/// The position is truncated to whole numbers before the offset is added, so a rect at 3.6
	/// moved by 1 ends at 4.
	/// </summary>
	public void moveBy(int xIn, int yIn) {
		set((int)mRect.x + xIn, (int)mRect.y + yIn);
	}
	
	public void copy(cRect rectIn) {
		mRect.Set(rectIn.mRect.x, rectIn.mRect.y, rectIn.mRect.width, rectIn.mRect.height);
	}
	
	public string toString() {
		string stringToReturn = "";
		cUtil.subData(ref stringToReturn, getXInt(), 'ï');
		cUtil.subData(ref stringToReturn, getYInt(), 'ï');
		cUtil.subData(ref stringToReturn, getWInt(), 'ï');
		cUtil.subData(ref stringToReturn, getHInt(), 'ï');
		return stringToReturn;
	}
	public string toStringAsFloats() {
		string stringToReturn = "";
		cUtil.subDataFloat(ref stringToReturn, getXFloat(), 'ï');
		cUtil.subDataFloat(ref stringToReturn, getYFloat(), 'ï');
		cUtil.subDataFloat(ref stringToReturn, getWFloat(), 'ï');
		cUtil.subDataFloat(ref stringToReturn, getHFloat(), 'ï');
		return stringToReturn;
	}
	/// <summary>
	/// Expects four integers in x, y, width, height order, as toString writes them.
	/// </summary>
	public void parseFromString(ref string stringIn) {
		int x = cUtil.parseSubInt(ref stringIn, "ï");
		int y = cUtil.parseSubInt(ref stringIn, "ï");
		int w = cUtil.parseSubInt(ref stringIn, "ï");
		int h = cUtil.parseSubInt(ref stringIn, "ï");
		set(x, y, w, h);
	}
	public void parseFromStringAsFloats(ref string stringIn) {
		float x = cUtil.parseSubFloat(ref stringIn, "ï");
		float y = cUtil.parseSubFloat(ref stringIn, "ï");
		float w = cUtil.parseSubFloat(ref stringIn, "ï");
		float h = cUtil.parseSubFloat(ref stringIn, "ï");
		setFloats(x, y, w, h);
	}
	
	/// <summary>
	/// Minimum edges are included and the xMax and yMax edges are excluded, so with x 0 and width
	/// 10, a point at x 10 is outside.
	/// </summary>
	public bool collision_Point(float xIn, float yIn) {
		return mRect.Contains(new Vector2(xIn, yIn));
	}
	public bool collision_Point(Vector2 v2In) {
		return collision_Point(v2In.x, v2In.y);
	}
	
	/// <summary>
	/// Overlaps needs a real overlap; rects that only share an edge do not count.
	/// </summary>
	public bool collision_Rect(cRect rectIn) {
		return mRect.Overlaps(rectIn.mRect);
	}
}
