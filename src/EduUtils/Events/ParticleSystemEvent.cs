using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Raises ParticleSystemDone once each time the ParticleSystem on its GameObject stops after
    /// playing.
    /// </summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticleSystemDelegate(ParticleSystemEvent target);

        public event ParticleSystemDelegate ParticleSystemDone;

        private bool wasPlaying;

        public ParticleSystem attachedParticleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        /// <summary>
        /// Removes every handler.
        /// </summary>
        public void ResetEvent()
        {
            ParticleSystemDone = null;
        }

        private void Update()
        {
            bool playing = attachedParticleSystem.isPlaying;
            if (wasPlaying && !playing && ParticleSystemDone != null)
            {
                ParticleSystemDone(this);
            }
            wasPlaying = playing;
        }
    }
}
