/*
 * Untyped contract for a chain step: item test, processing, next step.
 */
namespace Utils
{
    public interface IProcessStep
    {
        bool CanProcessItem(object o);

        void ProcessItem(object o);

        IProcessStep GetNextStep();
    }
}
