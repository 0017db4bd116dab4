// Stand-in for Unity's networking module (UnityEngine.Networking). Files name the namespace in using lines but call
// nothing in it; the one type below makes the namespace exist. There is no network here.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
