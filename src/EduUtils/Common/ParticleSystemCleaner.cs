using UnityEngine;

namespace EduUtils.Common
{
    /// <summary>
    /// Destroys its GameObject once its ParticleSystem has stopped.
    /// </summary>
    public class ParticleSystemCleaner : MonoBehaviour
    {
        private void Update()
        {
            if (!GetComponent<ParticleSystem>().isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }
}
