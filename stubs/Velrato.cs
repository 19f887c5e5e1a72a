// Stand-in for the Velrato framework: only what Velrato.ProcessChains and its host call.
namespace Velrato.Diagnostics.Interfaces
{
    using System;

    public static class Check
    {
        public static void AssertException(bool condition, string message)
        {
            if (!condition)
                throw new Exception(message);
        }
    }

    public interface IDiagnosticsServiceLocatorService
    {
    }

    public class DiagnosticsServiceLocatorService : IDiagnosticsServiceLocatorService
    {
    }
}

namespace Velrato.Services.Interfaces
{
    using System;

    public interface IServiceLocatorService
    {
        bool IsServiceAvailable<T>();

        T GetRegisteredService<T>();

        object GetRegisteredService(Type type);
    }
}

namespace Velrato.Services.Impl
{
    public abstract class Service
    {
    }
}

namespace Velrato.Core.Interfaces
{
    using Velrato.Services.Interfaces;

    public abstract class RequestHandler<TRequest>
    {
        protected internal abstract object OnProcessRequest(TRequest request, IServiceLocatorService serviceLocator);
    }

    public class ResolveDependenciesRequest
    {
        public object ResolveMyReferences { get; set; }
    }

    public class ResolveDependenciesRequestHandler : RequestHandler<ResolveDependenciesRequest>
    {
        protected internal override object OnProcessRequest(ResolveDependenciesRequest request, IServiceLocatorService serviceLocator)
        {
            var target = request.ResolveMyReferences;

            foreach (var property in target.GetType().GetProperties())
            {
                var service = property.PropertyType.IsInterface ? serviceLocator.GetRegisteredService(property.PropertyType) : null;

                if (service != null && property.CanWrite)
                    property.SetValue(target, service);
            }

            return target;
        }
    }
}

namespace Velrato.Core.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Velrato.Core.Interfaces;
    using Velrato.Services.Impl;
    using Velrato.Services.Interfaces;

    public interface IRequestHandlerEngineLocatorService
    {
        RequestHandlerEngine GetLocalEngine();
    }

    // Also the host's service locator and engine locator.
    public class RequestHandlerEngine : Service, IServiceLocatorService, IRequestHandlerEngineLocatorService
    {
        readonly Dictionary<Type, Func<object, object>> m_handlers = new Dictionary<Type, Func<object, object>>();

        public List<object> Services { get; } = new List<object>();

        public void RegisterHandler<TRequest>(RequestHandler<TRequest> handler)
        {
            m_handlers[typeof(TRequest)] = request => handler.OnProcessRequest((TRequest)request, this);
        }

        public object Process(object request)
        {
            return m_handlers[request.GetType()](request);
        }

        public RequestHandlerEngine GetLocalEngine()
        {
            return this;
        }

        public bool IsServiceAvailable<T>()
        {
            return GetRegisteredService<T>() != null;
        }

        public T GetRegisteredService<T>()
        {
            return (T)GetRegisteredService(typeof(T));
        }

        public object GetRegisteredService(Type type)
        {
            return Services.FirstOrDefault(type.IsInstanceOfType);
        }
    }
}
