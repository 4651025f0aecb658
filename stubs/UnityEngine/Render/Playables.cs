// Stand-in for UnityEngine.Playables' PlayableDirector and PlayableAsset and UnityEngine.Timeline's TimelineAsset
// (plain .NET): a director's clock, its play/pause/stop events and bindings; no tracks are evaluated.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorWrapMode { Hold, Loop, None }
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public struct PlayableBinding
    {
        public string streamName { get; set; }
        /// <summary>The key to bind (a timeline's track).</summary>
        public Object sourceObject { get; set; }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        /// <summary>Seconds.</summary>
        public abstract double duration { get; }
        public abstract IEnumerable<PlayableBinding> outputs { get; }
    }

    /// <summary>
    /// Plays an asset on a clock: time advances each frame by its update mode while playing; at the asset's duration
    /// the wrap mode holds, loops, or (None, the default) stops and raises stopped.
    /// </summary>
    public sealed class PlayableDirector : Behaviour
    {
        [NonSerialized] bool graph_;
        readonly Dictionary<Object, Object> bindings_ = new();

        static PlayableDirector()
        {
            EngineLoop.Phase += phase => { if (phase == EnginePhase.Update) updateAll(); };
        }

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        [field: NonSerialized] public PlayState state { get; private set; }
        [field: NonSerialized] public double time { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0d;
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;

        /// <summary>Starts (from 0 after a stop) or resumes the asset and raises played; nothing without an asset.</summary>
        public void Play()
        {
            if (playableAsset == null || state == PlayState.Playing) return;
            if (!graph_) time = 0d;
            graph_ = true;
            state = PlayState.Playing;
            played?.Invoke(this);
        }

        /// <summary>Plays that asset; a different asset starts from the beginning.</summary>
        public void Play(PlayableAsset asset)
        {
            if (!ReferenceEquals(asset, playableAsset))
            {
                playableAsset = asset;
                graph_ = false;
                state = PlayState.Paused;
            }
            Play();
        }

        public void Pause()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            paused?.Invoke(this);
        }

        public void Stop()
        {
            if (!graph_) return;
            graph_ = false;
            state = PlayState.Paused;
            time = 0d;
            stopped?.Invoke(this);
        }

        public void SetGenericBinding(Object key, Object value)
        {
            if (key != null) bindings_[key] = value;
        }

        void step()
        {
            double dt = timeUpdateMode switch
            {
                DirectorUpdateMode.GameTime => Time.deltaTime,
                DirectorUpdateMode.Manual => 0d,
                _ => Time.unscaledDeltaTime,
            };
            time += dt;
            if (time < duration) return;
            switch (extrapolationMode)
            {
                case DirectorWrapMode.Hold: time = duration; break;
                case DirectorWrapMode.Loop: time = duration > 0d ? time % duration : 0d; break;
                default: Stop(); break;
            }
        }

        static void updateAll()
        {
            foreach (var d in Object.FindObjectsOfType<PlayableDirector>())
            {
                if (d.enabled && d.state == PlayState.Playing) d.step();
            }
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    /// <summary>One named output of a timeline; its binding key is the track itself.</summary>
    public class TrackAsset : PlayableAsset
    {
        internal TimelineAsset timeline;

        public override double duration => timeline != null ? timeline.duration : 0d;

        public override IEnumerable<PlayableBinding> outputs
        {
            get { yield return new PlayableBinding { streamName = name, sourceObject = this }; }
        }
    }

    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks_ = new();

        /// <summary>Seconds; there are no clips here to measure, so the length is the one set.</summary>
        public double fixedDuration { get; set; }
        public override double duration => fixedDuration;

        public override IEnumerable<PlayableBinding> outputs
        {
            get
            {
                foreach (var t in tracks_)
                {
                    foreach (var b in t.outputs) yield return b;
                }
            }
        }

        /// <summary>Adds a track whose name is its output's stream name.</summary>
        public T CreateTrack<T>(string trackName) where T : TrackAsset, new()
        {
            var track = ScriptableObject.CreateInstance<T>();
            track.name = trackName;
            track.timeline = this;
            tracks_.Add(track);
            return track;
        }
    }
}
