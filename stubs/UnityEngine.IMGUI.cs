// Stand-in for Unity's immediate-mode GUI (GUIUtility). A file aliases GUIUtility with a using line and calls none
// of it; nothing is drawn.
using System;

namespace UnityEngine
{
    public static class GUIUtility { }
}
