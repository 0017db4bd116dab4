// Stand-in for Unity's Mecanim Animator: keeps the speed and the state last played per layer; animates nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, string> mStateByLayer = new Dictionary<int, string>();
        private readonly Dictionary<int, float> mTimeByLayer = new Dictionary<int, float>();

        public Animator() { speed = 1f; }

        public float speed { get; set; }

        // Layer -1 means the first layer, as in Unity.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int l = layer < 0 ? 0 : layer;
            mStateByLayer[l] = stateName;
            mTimeByLayer[l] = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int l = layer < 0 ? 0 : layer;
            mStateByLayer[l] = stateNameHash.ToString();
            mTimeByLayer[l] = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
    }
}
