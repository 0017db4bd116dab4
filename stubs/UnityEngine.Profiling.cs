// Stand-in for UnityEngine.Profiling. src only names the namespace in a using line and calls none of it;
// the one type below makes the namespace exist.
namespace UnityEngine.Profiling
{
    public static class Profiler { }
}
