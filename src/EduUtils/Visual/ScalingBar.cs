using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// A bar filled by its x scale.
    /// </summary>
    public class ScalingBar : MonoBehaviour
    {
        /// <summary>
        /// How far the bar is filled, from 0 to 100.
        /// </summary>
        public float precentage
        {
            get { return transform.localScale.x * 100f; }
            set { transform.localScale = new Vector3(value / 100f, transform.localScale.y, transform.localScale.z); }
        }
    }
}
