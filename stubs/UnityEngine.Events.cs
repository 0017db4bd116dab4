// Stand-in for UnityEngine.Events. src only names the namespace in using lines and uses none of it;
// the one delegate type below makes the namespace exist.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
