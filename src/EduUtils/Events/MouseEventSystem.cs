using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Mouse events whose target is the GameObject itself.
    /// </summary>
    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
        protected override GameObject target
        {
            get { return gameObject; }
        }
    }
}
