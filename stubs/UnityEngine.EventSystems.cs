// Stand-in for Unity's event system module (UnityEngine.EventSystems): the UIBehaviour base of every UI component; no input routing.
using System;

namespace UnityEngine.EventSystems
{
    // Base of the UI components (Graphic and its kinds); a plain MonoBehaviour here.
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
