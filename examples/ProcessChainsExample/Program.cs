/*
 * Builds one chain that trims an argument and then converts it to its length, registers it with a
 * chain service, and prints each argument's result or the service's NotSupportedException message.
 */
namespace Velrato.ProcessChains.Example
{
    using System;
    using Utils;

    public class TrimStep : ProcessStep<string>
    {
        public override bool CanProcess(string toProcess)
        {
            // Whitespace-only arguments are refused; "  ab " passes, is trimmed to "ab", and the
            // length step then gives 2.
            return toProcess.Trim() != "";
        }

        protected override string OnProcess(string toProcess)
        {
            return toProcess.Trim();
        }
    }

    public class LengthConverter : ProcessStepConverter<string, int>
    {
        protected override int Convert(string toProcess)
        {
            return toProcess.Length;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var service = new ProcessChainManagerService();
            service.RegisterProcessChain(new TrimStep { NextStep = new LengthConverter() });

            foreach (var arg in args)
            {
                try
                {
                    Console.WriteLine(service.Process(arg));
                }
                catch (NotSupportedException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
