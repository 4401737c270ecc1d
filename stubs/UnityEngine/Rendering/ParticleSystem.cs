// Stand-in for UnityEngine.ParticleSystem (Unity engine); written for this project, no Unity code. Keeps its settings, emits nothing.
using System;

namespace UnityEngine
{
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; this.color = color; colorMin = color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; color = max; colorMin = min; colorMax = max; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; this.constant = constant; constantMin = constant; constantMax = constant; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constant = max; constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
        // Like Unity's module structs: a view that reads and writes the system's settings.
        public struct MainModule
        {
            readonly ParticleSystem m_PS;
            internal MainModule(ParticleSystem ps) { m_PS = ps; }
            public MinMaxGradient startColor { get { return m_PS.m_StartColor; } set { m_PS.m_StartColor = value; } }
            public MinMaxCurve startSize { get { return m_PS.m_StartSize; } set { m_PS.m_StartSize = value; } }
            public MinMaxCurve startSpeed { get { return m_PS.m_StartSpeed; } set { m_PS.m_StartSpeed = value; } }
            public MinMaxCurve startLifetime { get { return m_PS.m_StartLifetime; } set { m_PS.m_StartLifetime = value; } }
            public MinMaxCurve startRotation { get { return m_PS.m_StartRotation; } set { m_PS.m_StartRotation = value; } }
            public MinMaxCurve startDelay { get { return m_PS.m_StartDelay; } set { m_PS.m_StartDelay = value; } }
            public float duration { get { return m_PS.m_Duration; } set { m_PS.m_Duration = value; } }
            public bool loop { get { return m_PS.m_Loop; } set { m_PS.m_Loop = value; } }
            public bool playOnAwake { get { return m_PS.m_PlayOnAwake; } set { m_PS.m_PlayOnAwake = value; } }
            public int maxParticles { get { return m_PS.m_MaxParticles; } set { m_PS.m_MaxParticles = value; } }
            public float simulationSpeed { get { return m_PS.m_SimulationSpeed; } set { m_PS.m_SimulationSpeed = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return m_PS.m_SimulationSpace; } set { m_PS.m_SimulationSpace = value; } }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem m_PS;
            internal EmissionModule(ParticleSystem ps) { m_PS = ps; }
            public bool enabled { get { return m_PS.m_EmissionEnabled; } set { m_PS.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_PS.m_RateOverTime; } set { m_PS.m_RateOverTime = value; } }
        }

        MinMaxGradient m_StartColor = Color.white;
        MinMaxCurve m_StartSize = 1f, m_StartSpeed = 5f, m_StartLifetime = 5f, m_StartRotation = 0f, m_StartDelay = 0f, m_RateOverTime = 10f;
        float m_Duration = 5f, m_SimulationSpeed = 1f, m_PlayStart;
        bool m_Loop = true, m_PlayOnAwake = true, m_EmissionEnabled = true, m_Playing, m_Paused;
        int m_MaxParticles = 1000;
        ParticleSystemSimulationSpace m_SimulationSpace;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        [Obsolete] public Color startColor { get { return m_StartColor.color; } set { m_StartColor = value; } }
        [Obsolete] public float startSize { get { return m_StartSize.constant; } set { m_StartSize = value; } }
        [Obsolete] public float startSpeed { get { return m_StartSpeed.constant; } set { m_StartSpeed = value; } }
        [Obsolete] public float startLifetime { get { return m_StartLifetime.constant; } set { m_StartLifetime = value; } }
        [Obsolete] public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        [Obsolete] public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        [Obsolete] public float duration { get { return m_Duration; } }

        /// <summary>
        /// With no particles to track, a non-looping system counts as playing until duration plus
        /// the largest start lifetime has passed since Play (duration 5, lifetime 5: true until 10
        /// s later). Unity instead goes by whether particles are still alive.
        /// </summary>
        public bool isPlaying { get { return m_Playing && !m_Paused && (m_Loop || Time.time - m_PlayStart < m_Duration + m_StartLifetime.constantMax); } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !isPlaying && !m_Paused; } }
        public bool isEmitting { get { return isPlaying; } }
        /// <summary>
        /// Always 0 here, since nothing is emitted; Unity reports the number of live particles.
        /// </summary>
        public int particleCount { get { return 0; } }
        public float time { get { return m_Playing ? Time.time - m_PlayStart : 0f; } set { m_PlayStart = Time.time - value; } }

        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { if (!p.m_Playing || !p.isPlaying) p.m_PlayStart = Time.time; p.m_Playing = true; p.m_Paused = false; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
        /// <summary>
        /// The stop behavior is ignored here, whereas Unity clears existing particles only for
        /// StopEmittingAndClear.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(withChildren); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) if (p.m_Playing) p.m_Paused = true; }
        /// <summary>
        /// Clear, Simulate and Emit do nothing here; Unity removes, fast-forwards or spawns
        /// particles.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Emit(int count) { }
        public bool IsAlive() { return isPlaying; }
        /// <summary>
        /// withChildren is ignored here; Unity also counts child systems as alive.
        /// </summary>
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }
}
