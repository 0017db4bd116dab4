// Stand-in for the Unity.Mathematics package. src only names the namespace (using Unity.Mathematics;
// and using Unity;) and calls none of it, so it holds just the package's entry class, empty.
namespace Unity.Mathematics
{
#pragma warning disable CS8981 // the package's own lower-case class name
    public static class math
    {
    }
#pragma warning restore CS8981
}
