// Stand-in for UnityEngine's ParticleSystem (plain .NET): emits, ages and moves particles, tests them against the
// trigger colliders and sends the engine's particle messages; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Particle simulation without drawing: the module structs are views that read and write the
    /// system's own fields, and a static hook on the engine's Update phase first plays newly live
    /// systems that have playOnAwake set, then steps each live system that is playing or still
    /// holds particles by scaled time. Each step ages, moves and emits particles, sorts them
    /// against the trigger colliders, and runs the stop action once emission has ended and none
    /// remain.
    /// </summary>
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }
    public enum ParticleSystemTriggerEventType { Inside, Outside, Enter, Exit }
    public enum ParticleSystemSubEmitterType { Birth, Collision, Death, Trigger, Manual }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }

    [Flags] public enum ParticleSystemSubEmitterProperties { InheritNothing = 0, InheritEverything = 31 }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10, MeshRenderer = 13, SkinnedMeshRenderer = 14, Donut = 17 }

    /// <summary>The renderer the engine gives every particle system; ParticleSystem requires it.</summary>
    public sealed class ParticleSystemRenderer : Renderer { }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            float min_, max_;

            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; min_ = max_ = constant; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; min_ = min; max_ = max; }

            /// <summary>Curve modes are not evaluated here: they count as their constant.</summary>
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get => max_; set => max_ = value; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);

            /// <summary>The value for one particle: between min and max at fraction f for TwoConstants.</summary>
            internal float at(float f) => mode == ParticleSystemCurveMode.TwoConstants ? min_ + (max_ - min_) * f : max_;
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            /// <summary>Unique per emitted particle; it is how trigger particles find their way back.</summary>
            public uint randomSeed { get; set; }
            internal bool inTrigger;
        }

        public struct MainModule
        {
            readonly ParticleSystem ps_;
            internal MainModule(ParticleSystem ps) { ps_ = ps; }
            public float duration { get => ps_.duration_; set => ps_.duration_ = value; }
            public bool loop { get => ps_.loop_; set => ps_.loop_ = value; }
            public MinMaxCurve startLifetime { get => ps_.startLifetime_; set => ps_.startLifetime_ = value; }
            public int maxParticles { get => ps_.maxParticles_; set => ps_.maxParticles_ = Math.Max(0, value); }
            public float simulationSpeed { get => ps_.simulationSpeed_; set => ps_.simulationSpeed_ = value; }
            public ParticleSystemStopAction stopAction { get => ps_.stopAction_; set => ps_.stopAction_ = value; }
            public bool playOnAwake { get => ps_.playOnAwake_; set => ps_.playOnAwake_ = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps_;
            internal EmissionModule(ParticleSystem ps) { ps_ = ps; }
            public bool enabled { get => ps_.emissionEnabled_; set => ps_.emissionEnabled_ = value; }
            /// <summary>Particles per second while emitting.</summary>
            public MinMaxCurve rateOverTime { get => ps_.rateOverTime_; set => ps_.rateOverTime_ = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps_;
            internal ShapeModule(ParticleSystem ps) { ps_ = ps; }
            public bool enabled { get => ps_.shapeEnabled_; set => ps_.shapeEnabled_ = value; }
            public ParticleSystemShapeType shapeType { get => ps_.shapeType_; set => ps_.shapeType_ = value; }
            public float radius { get => ps_.radius_; set => ps_.radius_ = value; }
            public Mesh mesh { get => ps_.mesh_; set => ps_.mesh_ = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps_;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { ps_ = ps; }
            public bool enabled { get => ps_.velocityEnabled_; set => ps_.velocityEnabled_ = value; }
            /// <summary>Speed away from the system's position, in units per second.</summary>
            public MinMaxCurve radial { get => ps_.radial_; set => ps_.radial_ = value; }
        }

        public struct TriggerModule
        {
            readonly ParticleSystem ps_;
            internal TriggerModule(ParticleSystem ps) { ps_ = ps; }
            public bool enabled { get => ps_.triggerEnabled_; set => ps_.triggerEnabled_ = value; }
            public int colliderCount => ps_.colliders_.Count;

            /// <summary>Sets slot `index`, growing the list with empty slots when it is past the end.</summary>
            public void SetCollider(int index, Component collider)
            {
                var list = ps_.colliders_;
                while (list.Count <= index) list.Add(null);
                list[index] = collider;
            }

            public Component GetCollider(int index) => ps_.colliders_[index];
        }

        public struct SubEmittersModule
        {
            readonly ParticleSystem ps_;
            internal SubEmittersModule(ParticleSystem ps) { ps_ = ps; }
            public bool enabled { get => ps_.subEmittersEnabled_; set => ps_.subEmittersEnabled_ = value; }
            public int subEmittersCount => ps_.subEmitters_.Count;
            public ParticleSystem GetSubEmitterSystem(int index) => ps_.subEmitters_[index].system;
            public ParticleSystemSubEmitterType GetSubEmitterType(int index) => ps_.subEmitters_[index].type;

            /// <summary>
            /// Sub-emitters are only stored, and the properties argument is dropped. Nothing here
            /// ever plays them, whereas Unity spawns their particles on birth, collision, death or
            /// trigger.
            /// </summary>
            public void AddSubEmitter(ParticleSystem subEmitter, ParticleSystemSubEmitterType type, ParticleSystemSubEmitterProperties properties)
                => ps_.subEmitters_.Add(new SubEmitter { system = subEmitter, type = type });
        }

        [Serializable]
        sealed class SubEmitter
        {
            public ParticleSystem system;
            public ParticleSystemSubEmitterType type;
        }

        static readonly LiveSet<ParticleSystem> live_ = new();
        static uint nextSeed_;

        float duration_ = 5f;
        bool loop_ = true;
        MinMaxCurve startLifetime_ = 5f;
        int maxParticles_ = 1000;
        float simulationSpeed_ = 1f;
        ParticleSystemStopAction stopAction_;
        bool playOnAwake_ = true;
        bool emissionEnabled_ = true;
        MinMaxCurve rateOverTime_ = 10f;
        bool shapeEnabled_ = true;
        ParticleSystemShapeType shapeType_ = ParticleSystemShapeType.Cone;
        float radius_ = 1f;
        Mesh mesh_;
        bool velocityEnabled_;
        MinMaxCurve radial_;
        bool triggerEnabled_;
        bool subEmittersEnabled_;

        List<Component> colliders_ = new();
        List<SubEmitter> subEmitters_ = new();
        // Runtime state, which a copy made by Instantiate does not take.
        [NonSerialized] bool playing_;
        [NonSerialized] bool emitting_;
        [NonSerialized] float time_;
        [NonSerialized] float emitCarry_;
        [NonSerialized] List<Particle> particles_ = new();
        readonly Dictionary<ParticleSystemTriggerEventType, List<Particle>> triggered_ = new();

        static ParticleSystem()
        {
            EngineLoop.Phase += phase => { if (phase == EnginePhase.Update) updateAll(); };
        }

        public MainModule main => new(this);
        public EmissionModule emission => new(this);
        public ShapeModule shape => new(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new(this);
        public TriggerModule trigger => new(this);
        public SubEmittersModule subEmitters => new(this);

        public int particleCount => particles_.Count;
        /// <summary>Playing from Play until emission has ended and the last particle has died.</summary>
        public bool isPlaying => playing_;
        public bool isStopped => !playing_;

        IEnumerable<ParticleSystem> family(bool withChildren)
            => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        /// <summary>Starts emitting: at once up to maxParticles, then at rateOverTime; with children by default.</summary>
        public void Play(bool withChildren = true)
        {
            foreach (var ps in family(withChildren)) ps.play();
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in family(withChildren))
            {
                ps.emitting_ = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.particles_.Clear();
                if (ps.playing_ && ps.particleCount == 0) ps.finish();
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (var ps in family(withChildren)) ps.particles_.Clear();
        }

        /// <summary>The particles of that kind found by the last trigger test (valid inside OnParticleTrigger).</summary>
        public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
        {
            particles.Clear();
            if (triggered_.TryGetValue(type, out var found)) particles.AddRange(found);
            return particles.Count;
        }

        /// <summary>Writes changed trigger particles back (a lifetime of 0 removes one at the next step).</summary>
        public void SetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
        {
            // The type argument is ignored, and particles are matched by randomSeed across the
            // whole list. In Unity the type decides which triggered particles the list replaces.
            var list = particles_;
            var index = new Dictionary<uint, int>();
            for (int i = 0; i < list.Count; i++) index[list[i].randomSeed] = i;
            foreach (var p in particles)
            {
                if (index.TryGetValue(p.randomSeed, out int i)) list[i] = p;
            }
        }

        void play()
        {
            if (playing_ && emitting_) return;
            playing_ = emitting_ = true;
            time_ = 0f;
            emitCarry_ = 0f;
            // Filling straight to maxParticles on Play is this stub's own behaviour. Unity emits
            // only by rateOverTime and any bursts.
            if (emissionEnabled_) emit(maxParticles_);
        }

        void emit(int count)
        {
            var list = particles_;
            count = Math.Min(count, maxParticles_ - list.Count);
            for (int i = 0; i < count; i++)
            {
                float life = startLifetime_.at(Random.value);
                // New particles get no velocity here and move only by the radial speed. Unity
                // starts each one at startSpeed (5 by default) along the shape's direction.
                list.Add(new Particle { position = emitPoint(), startLifetime = life, remainingLifetime = life, randomSeed = ++nextSeed_ });
            }
        }

        /// <summary>A birth point on the shape: a mesh vertex, a point of a disc (cone, circle) or a ball, in world space.</summary>
        Vector3 emitPoint()
        {
            if (!shapeEnabled_) return transform.position;
            Vector3 local;
            switch (shapeType_)
            {
                case ParticleSystemShapeType.Mesh:
                case ParticleSystemShapeType.MeshRenderer:
                // MeshRenderer and SkinnedMeshRenderer read the same mesh field as Mesh here.
                // Unity takes their mesh from the assigned renderer.
                case ParticleSystemShapeType.SkinnedMeshRenderer:
                    if (mesh_ == null || mesh_.vertexCount == 0) return transform.position;
                    return transform.TransformPoint(mesh_.vertices[Random.Range(0, mesh_.vertexCount)]);
                case ParticleSystemShapeType.Cone:
                case ParticleSystemShapeType.Circle:
                // Donut emits from a flat disc here, unlike Unity's torus. Box is not listed, so
                // it falls to the default and emits at the system's position, where Unity spreads
                // particles over the box.
                case ParticleSystemShapeType.Donut:
                    var c = Random.insideUnitCircle * radius_;
                    local = new Vector3(c.x, c.y, 0f);
                    break;
                case ParticleSystemShapeType.Sphere:
                case ParticleSystemShapeType.Hemisphere:
                    local = Random.insideUnitSphere * radius_;
                    if (shapeType_ == ParticleSystemShapeType.Hemisphere) local.z = Math.Abs(local.z);
                    break;
                default:
                    local = Vector3.zero;
                    break;
            }
            return transform.position + transform.rotation * local;
        }

        /// <summary>
        /// One simulation step: particles age, the dead go, the rest move (own velocity plus radial speed away from the
        /// system); emission goes on (a looping system refills at each new cycle, a finished one stops emitting); then
        /// the trigger test; when nothing is left after emission has ended, the system stops.
        /// </summary>
        void step(float dt)
        {
            var list = particles_;
            var center = transform.position;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                var p = list[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) { list.RemoveAt(i); continue; }
                var move = p.velocity;
                if (velocityEnabled_)
                {
                    var away = p.position - center;
                    if (away.sqrMagnitude > 0f) move += away.normalized * radial_.at((p.randomSeed % 1000u) / 1000f);
                }
                p.position += move * dt;
                list[i] = p;
            }
            if (emitting_)
            {
                time_ += dt;
                if (emissionEnabled_)
                {
                    emitCarry_ += rateOverTime_.at(Random.value) * dt;
                    int n = (int)emitCarry_;
                    emitCarry_ -= n;
                    emit(n);
                }
                if (time_ >= duration_)
                {
                    if (loop_)
                    {
                        time_ = duration_ > 0f ? time_ % duration_ : 0f;
                        // Refilling to maxParticles at each new cycle is the stub's own behaviour.
                        // Unity emits no such batch when a loop restarts.
                        if (emissionEnabled_) emit(maxParticles_);
                    }
                    else emitting_ = false;
                }
            }
            testTrigger();
            if (playing_ && !emitting_ && list.Count == 0) finish();
        }

        /// <summary>
        /// Sorts the particles against the trigger colliders' bounds (Enter: inside now, not before; Inside: inside now
        /// and before; Exit; Outside) and sends OnParticleTrigger when any entered, stayed or left.
        /// </summary>
        void testTrigger()
        {
            triggered_.Clear();
            if (!triggerEnabled_) return;
            var boxes = new List<Bounds>();
            foreach (var c in colliders_)
            {
                if (c is Collider col && col != null && col.enabled && col.gameObject.activeInHierarchy) boxes.Add(col.bounds);
            }
            foreach (ParticleSystemTriggerEventType t in Enum.GetValues(typeof(ParticleSystemTriggerEventType)))
            {
                triggered_[t] = new List<Particle>();
            }
            for (int i = 0; i < particles_.Count; i++)
            {
                var p = particles_[i];
                // Only the colliders' axis-aligned bounds are tested, without particle size. Unity
                // tests against the collider's own shape.
                bool inside = boxes.Exists(b => b.Contains(p.position));
                var kind = inside
                    ? (p.inTrigger ? ParticleSystemTriggerEventType.Inside : ParticleSystemTriggerEventType.Enter)
                    : (p.inTrigger ? ParticleSystemTriggerEventType.Exit : ParticleSystemTriggerEventType.Outside);
                p.inTrigger = inside;
                particles_[i] = p;
                triggered_[kind].Add(p);
            }
            if (triggered_[ParticleSystemTriggerEventType.Enter].Count + triggered_[ParticleSystemTriggerEventType.Inside].Count
                + triggered_[ParticleSystemTriggerEventType.Exit].Count > 0)
            {
                RenderMessages.Send(gameObject, "OnParticleTrigger", false);
            }
        }

        /// <summary>The system has stopped: its stop action runs (Callback sends OnParticleSystemStopped).</summary>
        void finish()
        {
            playing_ = emitting_ = false;
            switch (stopAction_)
            {
                case ParticleSystemStopAction.Disable: gameObject.SetActive(false); break;
                case ParticleSystemStopAction.Destroy: Destroy(gameObject); break;
                case ParticleSystemStopAction.Callback: RenderMessages.Send(gameObject, "OnParticleSystemStopped", false); break;
            }
        }

        /// <summary>Each frame: systems that became live play when playOnAwake says so; live ones step by scaled time.</summary>
        static void updateAll()
        {
            var systems = live_.Step(ps => { if (ps.playOnAwake_ && !ps.playing_) ps.play(); });
            foreach (var ps in systems)
            {
                if (ps != null && (ps.playing_ || ps.particleCount > 0)) ps.step(Time.deltaTime * ps.simulationSpeed_);
            }
        }
    }
}
