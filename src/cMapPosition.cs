/*
 * Holds a position on a map given by mMapIndex, with x and y in tile units as floats. Conversion
 * to Unity space multiplies by the tile size and negates Y, so map Y grows downward while Unity Y
 * grows upward; the inverse conversions divide and negate back. It also provides box, radius and
 * squared-distance tests, camera-scope checks, and text and binary serialisation that both write
 * x, y and map index in that order and read them back in the same order.
 */
using System;
using System.IO;
using UnityEngine;

public class cMapPosition {

	public int mMapIndex;
	public float mX;
	public float mY;

	
	public cMapPosition(float xIn=0, float yIn=0, int mapIndexIn=0 ){
		mX = xIn; 
		mY = yIn;
		mMapIndex = mapIndexIn;
	}
	/// <summary>
	/// Delegates to set, so the map index is copied along with x and y.
	/// </summary>
	public cMapPosition(cMapPosition copyFromIn ){
		set( copyFromIn );
	}
	
		
	/// <summary>
	/// The Vector2 widens to a Vector3 with z 0; the map index is set after the conversion.
	/// </summary>
	public cMapPosition(Vector2 unityPosIn, int mapIndexIn=0 ){
		setFromUnityPosition( unityPosIn );
		mMapIndex = mapIndexIn;
	}
	
		public void setMapIndex(int mapIndexIn){
			mMapIndex = mapIndexIn;
		}
		
		public void set(float xIn, float yIn){
			mX = xIn;
			mY = yIn;
		}
		public void set(cWaypointNode n ){
			mX = n.mX;
			mY = n.mY;
		}
		public void set(float xIn, float yIn, int mapIndexIn ){
			mX = xIn;
			mY = yIn;
			mMapIndex = mapIndexIn;
		}	
		
		/// <summary>
		/// Example: the Unity point (2·TILEW, -3·TILEH) becomes map (2, 3). The map index is left
		/// unchanged.
		/// </summary>
		public void setFromUnityPosition( Vector3 v3In ){
			mX = v3In.x / cGameSettings.UNITY_TILEW;
			mY = (-v3In.y) / cGameSettings.UNITY_TILEH;
		}
		
		public void set(cMapPosition mapPositionIn){
			mMapIndex = mapPositionIn.mMapIndex;
			mX = mapPositionIn.mX;
			mY = mapPositionIn.mY;
		}
		
		public void set(cMapPosition mapPositionIn, float offsetXIn, float offsetYIn){
			mMapIndex = mapPositionIn.mMapIndex;
			mX = mapPositionIn.mX + offsetXIn;
			mY = mapPositionIn.mY + offsetYIn;
		}
		
	
	
		
	/// <summary>
	/// Uses exact float equality, so positions that differ by rounding count as different.
	/// </summary>
	public bool isSameAs(cMapPosition posIn){
		return (mMapIndex == posIn.mMapIndex && mX == posIn.mX && mY == posIn.mY);
	}
		
		
		
		
	public Vector2 getUnityPosition(){
		return new Vector2( (mX * cGameSettings.UNITY_TILEW), (-mY * cGameSettings.UNITY_TILEH) );
	}
	/// <summary>
	/// Offsets are in tiles and are added before scaling and negation.
	/// </summary>
	public Vector2 getUnityPosition(float tileOffsetXIn, float tileOffsetYIn){
		return new Vector2( ( (mX + tileOffsetXIn) * cGameSettings.UNITY_TILEW), (-(mY+tileOffsetYIn) * cGameSettings.UNITY_TILEH) );
	}
	
		public Vector3 getUnityPosition_Vector3(){
			return new Vector3( (mX * cGameSettings.UNITY_TILEW), (-mY * cGameSettings.UNITY_TILEH), 0);
		}
		public Vector3 getUnityPosition_Vector3(float tileOffsetXIn, float tileOffsetYIn){
			return new Vector3( ( (mX + tileOffsetXIn) * cGameSettings.UNITY_TILEW), (-(mY+tileOffsetYIn) * cGameSettings.UNITY_TILEH), 0);
		}
		
		public Vector3 getUnityPosition_Vector3(float zValueIn){
			return new Vector3( (mX * cGameSettings.UNITY_TILEW), (-mY * cGameSettings.UNITY_TILEH), zValueIn);
		}
		
		
		
		
		
		
		/// <summary>
		/// The (int) casts truncate toward zero before the tile lookup.
		/// </summary>
		public bool isInCameraScope(){
			return cMapPresenter.isInMapPresenterTileScope_InsideATile( (int) mX, (int) mY );
		}
		/// <summary>
		/// Tests each axis separately on whole tiles. Example: camera tile 25 and mX 20.7 give
		/// 25-20=5; with a midpoint of 4 and a surplus of 1, 5 is not greater than 5, so the
		/// position is in scope.
		/// </summary>
		public bool isInCameraScope_SurplusXY(int camTileXIn, int camTileYIn, int surplusIn){
			if (cUtil.getPositiveInt( camTileXIn - (int) mX ) > cMapPresenter.mTilesOnShowMidpointX + surplusIn ) {return false;}
			if (cUtil.getPositiveInt( camTileYIn - (int) mY ) > cMapPresenter.mTilesOnShowMidpointY + surplusIn ) {return false;}
			return true;
		}
		
		
		
		
	/// <summary>
	/// A rectangular test that is inclusive at the edges; by default the other position must lie
	/// within half a tile on each axis.
	/// </summary>
	public bool isInRange(cMapPosition mapPositionIn, float tilesX = 0.5f, float tilesY = 0.5f){
		if (cUtil.getPositiveFloat(mapPositionIn.mX - mX) > tilesX ) {return false;}
		if (cUtil.getPositiveFloat(mapPositionIn.mY - mY) > tilesY ) {return false;}
		return true;
	}
	public bool isInRange(float xIn, float yIn, float tilesRangeX, float tilesRangeY){
		if (cUtil.getPositiveFloat(xIn - mX) > tilesRangeX ) {return false;}
		if (cUtil.getPositiveFloat(yIn - mY) > tilesRangeY ) {return false;}
		return true;
	}
	
	public bool isInRange(cWaypointNode n, float tilesX, float tilesY){
		if (cUtil.getPositiveFloat(n.mX - mX) > tilesX ) {return false;}
		if (cUtil.getPositiveFloat(n.mY - mY) > tilesY ) {return false;}
		return true;
	}
	
	
	/// <summary>
	/// Converts the Unity point inline. The plus sign comes from map Y being -unity y / TILEH.
	/// </summary>
	public bool isInRange(Vector3 unityPositionIn, float tilesX, float tilesY){
		if ( cUtil.getPositiveFloat(mX - (unityPositionIn.x / cGameSettings.UNITY_TILEW) ) > tilesX ) {return false;}
		if ( cUtil.getPositiveFloat(mY + ( unityPositionIn.y / cGameSettings.UNITY_TILEH) ) > tilesY ) {return false;}
		return true;
	}
	/// <summary>
	/// A circular test, inclusive at the radius.
	/// </summary>
	public bool isInRangeRadius(cMapPosition mapPositionIn, float radiusIn){
		if (Mathf.Sqrt( (mapPositionIn.mX - mX) * (mapPositionIn.mX - mX) + (mapPositionIn.mY - mY) * (mapPositionIn.mY - mY) ) > radiusIn ) {return false;}
		return true;
	}
	
	
	
	/// <summary>
	/// Skips the square root, so compare the result against a squared range. Example: from (0,0) to
	/// (3,4) it returns 25, not 5.
	/// </summary>
	public float calcDistance_NOSQUAREROOT(float xIn, float yIn){
		return ( (xIn - mX) * (xIn - mX)) + ( (yIn - mY) * (yIn - mY) );
	}
	public float calcDistance_NOSQUAREROOT(cMapPosition p){
		return ( (p.mX - mX) * (p.mX - mX)) + ( (p.mY - mY) * (p.mY - mY) );
	}
	
	
	
	
	/// <summary>
	/// Example: "(1.5/2)".
	/// </summary>
	public string toString(){
		return "(" + mX + "/" + mY + ")";
	}
	
	public string toString_ForceInt(){
		return "(" + (int) mX + "/" + (int) mY + ")";
	}
	
	/// <summary>
	/// Chunks are 13 tiles wide, so x 27 gives 2. The cast truncates toward zero, so x -1 gives
	/// chunk 0.
	/// </summary>
	public int getChunkX() { return (int) ( mX / 13f); }
	public int getChunkY() {return (int) ( mY / 13f); }
		
		
		
		
		
		public static float convertMapPositionToUnityPositionX(float valIn){
			return valIn * cGameSettings.UNITY_TILEW;
		}
		public static float convertMapPositionToUnityPositionY(float valIn){
			return (-valIn) * cGameSettings.UNITY_TILEH;
		}
		public static Vector2 convertMapPositionToUnityPosition(float tileXIn, float tileYIn){
			return new Vector2 ( tileXIn * cGameSettings.UNITY_TILEW, -tileYIn * cGameSettings.UNITY_TILEH );
		}
		public static void convertUnityPositionToMapPosition(Vector3 v, cMapPosition p ){
			p.mX = v.x / cGameSettings.UNITY_TILEW;
			p.mY = -v.y / cGameSettings.UNITY_TILEH;
		}
		
		
	
	
		
	/// <summary>
	/// Appends x, y and map index; parseFromSaveString_ must read them back in this same order.
	/// </summary>
	public void toSaveString(ref string stringIn){
		cUtil.subDataFloat(ref stringIn, mX );
		cUtil.subDataFloat(ref stringIn, mY );
		cUtil.subData(ref stringIn, mMapIndex );
	}
	/// <summary>
	/// Returns false on any exception. Fields parsed before the failure keep their new values.
	/// </summary>
	public bool parseFromSaveString_( ref string stringIn){
		try{
			mX = cUtil.parseSubFloat(ref stringIn);
			mY = cUtil.parseSubFloat(ref stringIn);
			mMapIndex = cUtil.parseSubInt(ref stringIn);
		}catch (Exception) {
			cUtil.log("cMapPosition parseFromSaveString failed! Exception");
			return false;
		}
		return true;
	}
	
	
	
	
	
	/// <summary>
	/// Writes 12 bytes: two 4-byte floats, then a 4-byte int.
	/// </summary>
	public void toSaveString(BinaryWriter writer){
		writer.Write(mX);
		writer.Write(mY);
		writer.Write(mMapIndex);
	}
	/// <summary>
	/// Reads the same 12-byte layout. A short stream returns false, with earlier fields already
	/// overwritten.
	/// </summary>
	public bool parseFromSaveString_(BinaryReader reader){
		try{
			mX = reader.ReadSingle();
			mY = reader.ReadSingle();
			mMapIndex = reader.ReadInt32();
		}catch (Exception) {
			cUtil.log("cMapPosition parseFromSaveString failed! Exception");
			return false;
		}
		return true;
	}
}
