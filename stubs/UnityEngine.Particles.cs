// Stand-in for Unity's ParticleSystem: keeps its module settings, whether it plays, and a real list of particles
// that Emit adds to, Clear empties and GetParticles/SetParticles read and write; nothing is simulated or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public class ParticleSystem : Component
    {
        private readonly List<Particle> mParticles = new List<Particle>();
        private bool mPlaying;
        private float mSimulationSpeed = 1f;
        private int mMaxParticles = 1000;
        private float mRateOverTime = 10f;
        private Vector3 mShapeScale = new Vector3(1f, 1f, 1f);

        public struct Particle
        {
            public Vector3 position { get; set; }
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public bool applyShapeToPosition { get; set; }
        }

        // Modules are views onto their system, as in Unity: setting a value on a copy sets it on the system.
        public struct MainModule
        {
            private readonly ParticleSystem mSystem;
            internal MainModule(ParticleSystem system) { mSystem = system; }
            public float simulationSpeed { get { return mSystem.mSimulationSpeed; } set { mSystem.mSimulationSpeed = value; } }
            public int maxParticles { get { return mSystem.mMaxParticles; } set { mSystem.mMaxParticles = Math.Max(0, value); } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem mSystem;
            internal EmissionModule(ParticleSystem system) { mSystem = system; }
            public float rateOverTime { get { return mSystem.mRateOverTime; } set { mSystem.mRateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem mSystem;
            internal ShapeModule(ParticleSystem system) { mSystem = system; }
            public Vector3 scale { get { return mSystem.mShapeScale; } set { mSystem.mShapeScale = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public bool isPlaying { get { return mPlaying; } }

        public void Play()
        {
            mPlaying = true;
            foreach (ParticleSystem child in ChildSystems()) child.mPlaying = true;
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            mPlaying = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) mParticles.Clear();
            if (withChildren) foreach (ParticleSystem child in ChildSystems()) child.Stop(false, stopBehavior);
        }

        public void Clear() { mParticles.Clear(); }

        public void Emit(int count)
        {
            Vector3 at = transform.position;
            for (int i = 0; i < count && mParticles.Count < mMaxParticles; i++) mParticles.Add(new Particle { position = at });
        }

        public void Emit(EmitParams emitParams, int count)
        {
            for (int i = 0; i < count && mParticles.Count < mMaxParticles; i++) mParticles.Add(new Particle { position = emitParams.position });
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, mParticles.Count);
            mParticles.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            mParticles.Clear();
            for (int i = 0; i < size && i < particles.Length && i < mMaxParticles; i++) mParticles.Add(particles[i]);
        }

        private IEnumerable<ParticleSystem> ChildSystems()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
                if (!ReferenceEquals(p, this)) yield return p;
        }
    }
}
