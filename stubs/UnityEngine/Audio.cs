// Stands in for Unity's audio (AudioSource, AudioClip, AudioListener): no sound, but a clip plays for its length in frame time.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length;
    }

    public partial class AudioListener : Behaviour
    {
    }

    public partial class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool paused;
        public float volume = 1f;
        public float time;
        public bool isPlaying { get; private set; }

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                Stop();
                m_Clip = value;
            }
        }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            if (!paused)
            {
                time = 0f;
            }
            paused = false;
            isPlaying = true;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                isPlaying = false;
                paused = true;
            }
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
            time = 0f;
        }

        // Audio runs in real time, so the clip ends after its length of unscaled frame time.
        void Update()
        {
            if (isPlaying)
            {
                time += Time.unscaledDeltaTime;
                if (m_Clip == null || time >= m_Clip.length)
                {
                    Stop();
                }
            }
        }
    }
}
