/*
 * Mouse events whose target is the ObjectSequence on the same GameObject.
 */
using EduUtils.Visual;

namespace EduUtils.Events.EventComponents
{
    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
    }
}
