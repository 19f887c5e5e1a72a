/*
 * Declares separate interfaces for running an item through a chain, registering a chain by its
 * first step, and listing the registered chains, plus an empty request class.
 */
namespace Velrato.ProcessChains.Interfaces
{
    using System.Collections.Generic;
    using Utils;

    public interface IProcessChainExecutorService
    {
        object Process<TToHandle>(TToHandle o);
    }

    public interface IProcessChainRegisterService
    {
        void RegisterProcessChain(IProcessStep processStep);
    }

    public interface IProcessChainLocatorService
    {
        IList<IProcessStep> GetProcessChains();
    }

    public class ResolveProcessChainDependenciesRequest
    {
    }
}
