// Stand-in for Unity's Mecanim Animator: keeps its speed; has no controller states, so Play changes nothing
// (nothing reads which state plays) and nothing is animated.

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public Animator() { speed = 1f; }

        public float speed { get; set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }
}
