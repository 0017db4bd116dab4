// Stand-in for Unity's ParticleSystem: keeps its module settings and a real list of particles that Emit adds to,
// Clear (or Stop with StopEmittingAndClear) empties and GetParticles/SetParticles read and write; nothing is
// simulated or drawn, so Play starts nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public class ParticleSystem : Component
    {
        private readonly List<Particle> mParticles = new List<Particle>();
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

        public void Play() { }

        // Stopping emission changes nothing here (nothing emits on its own); StopEmittingAndClear also empties
        // the particle lists, of the children too when asked.
        public void Stop() { }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            if (stopBehavior != ParticleSystemStopBehavior.StopEmittingAndClear) return;
            if (!withChildren) { mParticles.Clear(); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.mParticles.Clear();   // this one included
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
    }
}
