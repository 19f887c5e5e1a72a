/*
 * Exposes one ProcessChainManager through executor, register and locator service interfaces, so
 * chains registered through one interface are run and listed through the others. A request handler
 * then walks every registered chain link by link. For each link it sends a dependency-resolution
 * request to the local request-handler engine.
 */
using System.Collections.Generic;
using Velrato.Diagnostics.Interfaces;
using Velrato.Core.Interfaces;
using Velrato.ProcessChains.Interfaces;
using Velrato.Services.Impl;
using Velrato.Services.Interfaces;
using Utils;

namespace Velrato.ProcessChains
{
    public class ProcessChainManagerService : Service , IProcessChainExecutorService , IProcessChainRegisterService , IProcessChainLocatorService
    {
        public ProcessChainManager Manager { get; private set; }
        
        /// <summary>
        /// The manager is created once per service instance, and all three interfaces share its
        /// list of chains.
        /// </summary>
        public ProcessChainManagerService()
        {
            Manager = new ProcessChainManager();
        }

        /// <summary>
        /// Goes to the first registered chain that accepts o; if none does, the manager throws
        /// NotSupportedException.
        /// </summary>
        public object Process<TToHandle> (TToHandle o)
        {
            return Manager.Process(o);
        }

        public IList<IProcessStep> GetProcessChains()
        {
            return Manager.GetRegisteredProcesses();
        }

        public void RegisterProcessChain(IProcessStep processStep)
        {
            Manager.RegisterProcessStep(processStep);
        }
    }

    public class ResolveProcessChainDependenciesRequestHandler : Core.Interfaces.RequestHandler<ResolveProcessChainDependenciesRequest>
    {
        protected override object OnProcessRequest(ResolveProcessChainDependenciesRequest request, IServiceLocatorService serviceLocator)
        {
            Check.AssertException(serviceLocator.IsServiceAvailable<IDiagnosticsServiceLocatorService>(), "IDiagnosticsServiceLocatorService has to be available");
            var locator = serviceLocator.GetRegisteredService<IProcessChainLocatorService>();
            var engineLocator = serviceLocator.GetRegisteredService<Core.Internal.IRequestHandlerEngineLocatorService>();
            var chains = locator.GetProcessChains();

            // resolving all process steps within a chain manager
            foreach (var current in chains)
            {
                // Follows GetNextStep rather than NextStep, so a converter's typed next step is
                // also reached and steps after a type change get resolved too.
                var step = current;

                while (step != null)
                {
                    // The local engine is fetched again for each step, not once per request.
                    var engine = engineLocator.GetLocalEngine();

                    var rq = new ResolveDependenciesRequest();
                    rq.ResolveMyReferences = step;
                    
                    // The engine's result is not used; only the side effect of resolving the
                    // step's references matters here.
                    engine.Process(rq);

                    step = step.GetNextStep();
                }
            }

            // Returns true once every chain has been walked.
            return true;
        }
    }
}
