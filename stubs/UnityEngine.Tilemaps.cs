// Stand-in for Unity's tilemap module (UnityEngine.Tilemaps). Files name the namespace in using lines but call
// nothing in it; the one type below makes the namespace exist.
using System;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }
}
