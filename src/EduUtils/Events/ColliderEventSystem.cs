using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Raises TriggerEntered when a collider enters a trigger on its GameObject.
    /// </summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void ColliderDelegate(ColliderEventSystem trigger, Collider2D other);

        public event ColliderDelegate TriggerEntered;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (TriggerEntered != null)
            {
                TriggerEntered(this, other);
            }
        }
    }
}
