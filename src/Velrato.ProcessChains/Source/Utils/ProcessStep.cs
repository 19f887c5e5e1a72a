/*
 * One link of a typed chain, which can also be written in XAML with the next link as nested
 * content. Process checks CanProcess, transforms the value with OnProcess and passes the result
 * on, so the caller gets the last link's output.
 */
namespace Utils
{
    using System.ComponentModel;
    using System.Windows.Markup;
    using Velrato.Diagnostics.Interfaces;

    [ContentProperty("NextStep")]
    [DefaultProperty("NextStep")]
    public class ProcessStep<TSource> : IProcessStep
    {
        public ProcessStep<TSource> NextStep { get; set; }

        public virtual bool CanProcess(TSource toProcess)
        {
            return true;
        }

        public virtual object Process(TSource toProcess)
        {
            // Checks this link only; the next link's CanProcess is checked again inside its own
            // Process.
            Check.AssertException(CanProcess(toProcess), "cannot process the given object");

            var result = OnProcess(toProcess);

            if (NextStep == null)
                return result;
            else
                return NextStep.Process(result);
        }

        protected virtual TSource OnProcess(TSource toProcess)
        {
            return toProcess;
        }

        /// <summary>
        /// Returns false for null and for values of another type, because "is" fails in both cases.
        /// </summary>
        public bool CanProcessItem(object o)
        {
            if (o is TSource)
                return CanProcess((TSource)o);

            return false;
        }

        public void ProcessItem(object o)
        {
            // The cast throws on a value of the wrong type, and the chain's result is discarded.
            Process((TSource)o);
        }

        /// <summary>
        /// Virtual so that a converter can report its own typed next step instead.
        /// </summary>
        public virtual IProcessStep GetNextStep()
        {
            return NextStep;
        }
    }
}
