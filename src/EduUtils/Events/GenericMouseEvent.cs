using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Raises MouseEvent from the engine's mouse messages on its GameObject, with the T on that
    /// object as the target. Raises nothing while disabled.
    /// </summary>
    public class GenericMouseEvent<T> : MonoBehaviour
    {
        public delegate void MouseDelegate(T target, MouseEventType type);

        public event MouseDelegate MouseEvent;

        protected virtual T target
        {
            get { return GetComponent<T>(); }
        }

        private void OnMouseDown()
        {
            raise(MouseEventType.DOWN);
        }

        private void OnMouseUp()
        {
            raise(MouseEventType.UP);
        }

        private void OnMouseUpAsButton()
        {
            raise(MouseEventType.CLICK);
        }

        private void raise(MouseEventType type)
        {
            if (enabled && MouseEvent != null)
            {
                MouseEvent(target, type);
            }
        }
    }
}
