// Stand-in for UnityEngine.Random: a seeded xorshift128 generator with a fixed start seed, so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // The generator's whole state: the four 32-bit words of xorshift128.
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        const int DefaultSeed = 0x2545F491;

        static State s_State = Seeded(DefaultSeed);

        public static State state
        {
            get { return s_State; }
            set { s_State = value; }
        }

        public static void InitState(int seed) { s_State = Seeded(seed); }

        // Spreads one seed over four words with SplitMix64 steps; never all zero.
        static State Seeded(int seed)
        {
            ulong x = (uint)seed;
            State s;
            s.s0 = Mix(ref x);
            s.s1 = Mix(ref x);
            s.s2 = Mix(ref x);
            s.s3 = Mix(ref x);
            if ((s.s0 | s.s1 | s.s2 | s.s3) == 0u) s.s3 = 1u;
            return s;
        }

        static uint Mix(ref ulong x)
        {
            ulong z = x += 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            return (uint)((z ^ (z >> 31)) >> 32);
        }

        static uint NextUInt()
        {
            uint t = s_State.s0 ^ (s_State.s0 << 11);
            s_State.s0 = s_State.s1;
            s_State.s1 = s_State.s2;
            s_State.s2 = s_State.s3;
            s_State.s3 = s_State.s3 ^ (s_State.s3 >> 19) ^ t ^ (t >> 8);
            return s_State.s3;
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (NextUInt() >> 8) / 16777215f; }
        }

        // min..max, both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // min..max-1; equal bounds give min; reversed bounds give a value in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
            {
                uint span = (uint)((long)maxExclusive - minInclusive);
                return (int)(minInclusive + (long)(NextUInt() % span));
            }
            uint back = (uint)((long)minInclusive - maxExclusive);
            return (int)(minInclusive - (long)(NextUInt() % back));
        }
    }
}
