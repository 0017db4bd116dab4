// Stand-in for Unity's AOT namespace. src only names the namespace in a using line and uses none of it;
// the one attribute type below makes the namespace exist.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute { }
}
