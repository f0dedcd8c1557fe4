/*
 * Plays sound through one SoundManager, made on its own GameObject the first time getInstance is
 * called. addSound files each clip into a named layer, creating the layer the first time the name
 * appears. Play adds a fresh AudioSource for each play at the layer's current volume and records
 * it in the layer, so Volume changes and reset reach it later. Each frame, Update asks every
 * playlist to play on and drops any that report they are done.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// One per scene: keeps the clips in named layers and plays them on AudioSources of its own
    /// GameObject.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager instance;
        private List<SoundLayer> layers = new List<SoundLayer>();
        internal List<SoundPlaylist> playlists = new List<SoundPlaylist>();

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                // The new GameObject holds every AudioSource that Play adds.
                instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            }
            return instance;
        }

        /// <summary>
        /// Stops every sound and forgets the layers and their clips.
        /// </summary>
        public static void reset()
        {
            SoundManager manager = getInstance();
            foreach (SoundLayer layer in manager.layers)
            {
                // Every sound any layer knows of is stopped before the layers are dropped.
                layer.sounds.ForEach(s => s.Stop());
            }
            manager.layers.Clear();
            manager.playlists.Clear();
        }

        public SoundClip addSound(AudioClip clip, string layerName)
        {
            SoundLayer layer = getLayerByName(layerName);
            // A layer is created the first time its name is used, and later calls reuse it. Adding
            // the same clip twice gives two SoundClips.
            if (layer == null)
            {
                layer = new SoundLayer(layerName);
                layers.Add(layer);
            }
            SoundClip sound = new SoundClip(clip, layer, this);
            layer.clips.Add(sound);
            return sound;
        }

        public List<SoundClip> addSounds(AudioClip[] clips, string layerName)
        {
            List<SoundClip> sounds = new List<SoundClip>();
            foreach (AudioClip clip in clips)
            {
                sounds.Add(addSound(clip, layerName));
            }
            return sounds;
        }

        public SoundLayer getLayerByName(string name)
        {
            // Find gives null when no layer has the name, which is what addSound checks for.
            return layers.Find(l => l.name == name);
        }

        /// <summary>
        /// A new playing sound of the clip, at its layer's volume.
        /// </summary>
        public AudibleSound Play(SoundClip clip)
        {
            // Each call adds a new AudioSource, so the same clip can overlap itself.
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip.clip;
            source.volume = clip.layer.Volume;
            AudibleSound sound = new AudibleSound(clip, source);
            clip.layer.sounds.Add(sound);
            source.Play();
            return sound;
        }

        public bool IsPlaying(SoundClip clip)
        {
            // True if any sound of this clip on its layer is still playing.
            return clip.layer.sounds.Exists(s => s.Sound == clip && s.source.isPlaying);
        }

        public SoundPlaylist createPlaylist(List<SoundClip> clips)
        {
            return new SoundPlaylist(clips, this);
        }

        private void Update()
        {
            // Playlists whose playNext returns false are removed; the rest stay for the next
            // frame.
            playlists.RemoveAll(p => !p.playNext());
        }
    }
}
