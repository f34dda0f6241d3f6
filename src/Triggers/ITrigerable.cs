/*
 * One method through which an implementer receives a Trigger.
 */
namespace Triggers
{
    public interface ITrigerable
    {
        void TriggerMe(Trigger trigger);
    }
}
