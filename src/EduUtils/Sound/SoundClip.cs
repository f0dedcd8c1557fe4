using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// A clip added to a layer of the SoundManager.
    /// </summary>
    public class SoundClip
    {
        internal AudioClip clip;
        internal SoundLayer layer;
        private SoundManager manager;

        public SoundClip(AudioClip clip, SoundLayer layer, SoundManager manager)
        {
            this.clip = clip;
            this.layer = layer;
            this.manager = manager;
        }

        /// <summary>
        /// In seconds.
        /// </summary>
        public float Length
        {
            get { return clip.length; }
        }

        public AudibleSound Play()
        {
            return manager.Play(this);
        }
    }
}
