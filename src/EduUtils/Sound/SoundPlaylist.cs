using System.Collections.Generic;

namespace EduUtils.Sound
{
    /// <summary>
    /// Clips played one after the other; Stop ends the one playing and the rest never start.
    /// </summary>
    public class SoundPlaylist
    {
        private List<SoundClip> clips;
        private SoundManager manager;
        private int next;
        private AudibleSound current;

        public SoundPlaylist(List<SoundClip> clips, SoundManager manager)
        {
            this.clips = clips;
            this.manager = manager;
        }

        public void Play()
        {
            next = 0;
            manager.playlists.Add(this);
            playNext();
        }

        public void Stop()
        {
            next = clips.Count;
            if (current != null)
            {
                current.Stop();
            }
        }

        /// <summary>
        /// Starts the next clip once the current one has ended; false when the list is done.
        /// </summary>
        internal bool playNext()
        {
            if (current != null && current.source.isPlaying)
            {
                return true;
            }
            if (next >= clips.Count)
            {
                return false;
            }
            current = manager.Play(clips[next++]);
            return true;
        }
    }
}
