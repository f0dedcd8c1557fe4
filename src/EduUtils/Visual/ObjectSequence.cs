using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows one of its GameObject's direct children at a time.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        private uint currentChildIndex;

        /// <summary>
        /// The direct children, in order.
        /// </summary>
        public GameObject[] children
        {
            get
            {
                GameObject[] all = new GameObject[transform.childCount];
                for (int i = 0; i < all.Length; i++)
                {
                    all[i] = transform.GetChild(i).gameObject;
                }
                return all;
            }
        }

        /// <summary>
        /// Setting it shows that child alone.
        /// </summary>
        public uint CurrentChildIndex
        {
            get { return currentChildIndex; }
            set
            {
                currentChildIndex = value;
                GameObject[] all = children;
                for (int i = 0; i < all.Length; i++)
                {
                    all[i].SetActive(i == value);
                }
            }
        }

        public GameObject CurrentChild
        {
            get { return children[currentChildIndex]; }
        }

        public void setCurrentChildIndex(int index)
        {
            CurrentChildIndex = (uint)index;
        }

        private void Awake()
        {
            CurrentChildIndex = currentChildIndex;
        }
    }
}
