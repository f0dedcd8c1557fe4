/*
 * DOWN, UP and CLICK come from OnMouseDown, OnMouseUp and OnMouseUpAsButton in GenericMouseEvent.
 */
namespace EduUtils.Events
{
    public enum MouseEventType
    {
        DOWN, UP, CLICK
    }
}
