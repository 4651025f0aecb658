// Stand-in for UnityEngine's AudioSource and AudioClip (plain .NET): play state and timing, no sound.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        /// <summary>Seconds: samples over frequency.</summary>
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        /// <summary>A silent clip of that many samples per channel (the host's placeholder clips).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    /// <summary>
    /// Plays in real (unscaled) time as the engine's audio does: a clip plays from Play until its length has passed
    /// (divided by pitch), or for ever when looping, until Stop or Pause.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        // Runtime state, which a copy made by Instantiate does not take.
        [System.NonSerialized] bool playing_;
        [System.NonSerialized] bool paused_;
        [System.NonSerialized] float startTime_;
        [System.NonSerialized] float pausedAt_;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        float now => Time.unscaledTime;
        float rate => pitch > 0f ? pitch : 1f;
        float length => clip != null ? clip.length : 0f;

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                if (!playing_ || length <= 0f) return 0f;
                float t = ((paused_ ? pausedAt_ : now) - startTime_) * rate;
                return loop ? t % length : System.Math.Min(t, length);
            }
        }

        public bool isPlaying
        {
            get
            {
                if (paused_) return false;
                return playing_ && clip != null && (loop || (now - startTime_) * rate < length);
            }
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        public void Play()
        {
            if (clip == null) return;
            playing_ = true;
            paused_ = false;
            startTime_ = now;
        }

        public void Stop()
        {
            playing_ = false;
            paused_ = false;
        }

        public void Pause()
        {
            if (!playing_ || paused_) return;
            paused_ = true;
            pausedAt_ = now;
        }

    }
}
