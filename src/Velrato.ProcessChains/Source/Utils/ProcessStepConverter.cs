/*
 * Ends a chain of TSource and begins one of TTarget. Its own NextStep hides the base property, and
 * Convert alone produces the value; CanProcess and OnProcess are not called.
 */
namespace Utils
{
    using Velrato.Diagnostics.Interfaces;

    public abstract class ProcessStepConverter<TSource, TTarget> : ProcessStep<TSource>
    {
        public new ProcessStep<TTarget> NextStep { get; set; }

        protected abstract TTarget Convert(TSource toProcess);

        public override object Process(TSource toProcess)
        {
            // A step left in the base property would be silently skipped, so it must stay null.
            Check.AssertException(base.NextStep == null, "provide the next step as ProcessStep<" + typeof(TTarget) + ">");

            if (NextStep == null)
                return Convert(toProcess);
            else
                return NextStep.Process(Convert(toProcess));
        }

        /// <summary>
        /// Returns the hiding property so that walkers using IProcessStep continue into the TTarget
        /// chain.
        /// </summary>
        public override IProcessStep GetNextStep()
        {
            return NextStep;
        }
    }
}
