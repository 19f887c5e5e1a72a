/*
 * Small string and int steps are chained in code, in XAML and behind the chain service, and each
 * fact checks the results and which inputs are refused. The last fact wires the request engine
 * with services and handlers before it asks for step dependencies to be filled.
 */
namespace Velrato.ProcessChains.Tests
{
    using System;
    using System.Xaml;
    using Utils;
    using Velrato.Core.Interfaces;
    using Velrato.Core.Internal;
    using Velrato.Diagnostics.Interfaces;
    using Velrato.ProcessChains.Interfaces;
    using Xunit;

    public class AppendStep : ProcessStep<string>
    {
        public string Suffix { get; set; }

        public override bool CanProcess(string toProcess)
        {
            return toProcess != "";
        }

        /// <summary>
        /// A null Suffix appends nothing, so an AppendStep built without one passes "x" through
        /// unchanged, which the XAML and service facts rely on.
        /// </summary>
        protected override string OnProcess(string toProcess)
        {
            return toProcess + Suffix;
        }
    }

    public class LengthConverter : ProcessStepConverter<string, int>
    {
        protected override int Convert(string toProcess)
        {
            return toProcess.Length;
        }
    }

    public class DoubleStep : ProcessStep<int>
    {
        public IProcessChainExecutorService Executor { get; set; }

        protected override int OnProcess(int toProcess)
        {
            return toProcess * 2;
        }
    }

    public class ProcessChainsTests
    {
        [Fact]
        public void StepsRunInOrder()
        {
            var chain = new AppendStep { Suffix = "a", NextStep = new AppendStep { Suffix = "b" } };

            Assert.Equal("xab", chain.Process("x"));
            // Assert.Throws needs exactly Exception, so a refusal raised here as a derived type
            // such as NotSupportedException would fail this check.
            Assert.Throws<Exception>(() => chain.Process(""));
            Assert.False(chain.CanProcessItem(5));
        }

        [Fact]
        public void ConverterRefusesSourceTypedNextStep()
        {
            var converter = new LengthConverter();
            ((ProcessStep<string>)converter).NextStep = new AppendStep();

            Assert.Throws<Exception>(() => converter.Process("abc"));
        }

        [Fact]
        public void XamlChainIsLinkedAndConverts()
        {
            var chain = (AppendStep)XamlServices.Parse("<AppendStep xmlns='clr-namespace:Velrato.ProcessChains.Tests;"
                + "assembly=Velrato.ProcessChains.Tests'><LengthConverter><DoubleStep /></LengthConverter></AppendStep>");

            // "x" leaves AppendStep unchanged, LengthConverter gives 1, and DoubleStep gives 2.
            Assert.Equal(2, chain.Process("x"));
        }

        [Fact]
        public void ServiceFindsChainForItem()
        {
            var service = new ProcessChainManagerService();
            service.RegisterProcessChain(new DoubleStep());
            service.RegisterProcessChain(new AppendStep());

            // 3 is doubled to 6 by DoubleStep; "x" is not an int, so the expected "x" comes from
            // AppendStep with no Suffix.
            Assert.Equal(6, service.Process(3));
            Assert.Equal("x", service.Process("x"));
            Assert.Throws<NotSupportedException>(() => service.Process(""));
            Assert.Throws<NotSupportedException>(() => service.Process<string>(null));
        }

        [Fact]
        public void HandlerResolvesEveryStep()
        {
            var engine = new RequestHandlerEngine();
            var chains = new ProcessChainManagerService();
            var last = new DoubleStep();
            chains.RegisterProcessChain(new LengthConverter { NextStep = last });
            // The engine is listed as its own service, so lookups of the locator interfaces it
            // implements find it.
            engine.Services.Add(engine);
            engine.Services.Add(chains);
            engine.RegisterHandler(new ResolveDependenciesRequestHandler());
            engine.RegisterHandler(new ResolveProcessChainDependenciesRequestHandler());

            // Without a DiagnosticsServiceLocatorService among the services the request is
            // expected to fail; once one is added, it returns true and the step behind the head
            // gets chains as its Executor.
            Assert.Throws<Exception>(() => engine.Process(new ResolveProcessChainDependenciesRequest()));
            engine.Services.Add(new DiagnosticsServiceLocatorService());
            Assert.Equal(true, engine.Process(new ResolveProcessChainDependenciesRequest()));
            Assert.Same(chains, last.Executor);
        }
    }
}
