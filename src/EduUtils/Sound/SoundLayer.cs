using System.Collections.Generic;

namespace EduUtils.Sound
{
    /// <summary>
    /// A named group of clips ("SFX", "VOICE", "BACKGROUND") whose volume applies to all its sounds.
    /// </summary>
    public class SoundLayer
    {
        public string name;
        internal List<SoundClip> clips = new List<SoundClip>();
        internal List<AudibleSound> sounds = new List<AudibleSound>();
        private float volume = 1f;

        public SoundLayer(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// From 0 to 1; applies to the sounds playing and to those played later.
        /// </summary>
        public float Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                sounds.ForEach(s => s.source.volume = value);
            }
        }

        public SoundClip getSoundByName(string clipName)
        {
            return clips.Find(c => c.clip.name == clipName);
        }
    }
}
