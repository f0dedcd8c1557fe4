using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// One playing sound of a SoundClip, on its own AudioSource.
    /// </summary>
    public class AudibleSound
    {
        internal AudioSource source;

        public AudibleSound(SoundClip sound, AudioSource source)
        {
            Sound = sound;
            this.source = source;
        }

        public SoundClip Sound { get; private set; }

        public bool loop
        {
            get { return source.loop; }
            set { source.loop = value; }
        }

        public void Stop()
        {
            source.Stop();
        }
    }
}
