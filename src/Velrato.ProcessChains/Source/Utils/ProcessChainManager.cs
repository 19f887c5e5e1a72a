/*
 * Keeps chain heads in registration order and hands an object to the first head that is a
 * ProcessStep of the call's type argument and whose CanProcess accepts it.
 */
namespace Utils
{
    using System;
    using System.Collections.Generic;

    public class ProcessChainManager
    {
        #region Fields

        readonly List<IProcessStep> m_processChains = new List<IProcessStep>();

        #endregion

        #region Public members

        public void RegisterProcessStep(IProcessStep processStep)
        {
            // Neither duplicates nor null are rejected.
            m_processChains.Add(processStep);       
        }

        public object Process<TToHandle>(TToHandle o)
        {
            foreach (var current in m_processChains)
            {
                // The match uses the generic argument, not the runtime type, and generic classes
                // are invariant, so a ProcessStep<object> head is skipped for Process<string>.
                var step = current as ProcessStep<TToHandle>;

                // A null o never matches, so it always ends in the exception.
                if (o != null && step != null && step.CanProcess(o))
                {
                    return step.Process(o);
                }
            }

            throw new NotSupportedException("no handler found, for handling: " + o);

        }

        public IList<IProcessStep> GetRegisteredProcesses()
        {
            // Returns the live list, so changes made by callers alter the registrations.
            return m_processChains;
        }

        #endregion
    }
}
