/*
 * Test helpers for what the tests share with the whole machine. The machine's registry outlives
 * the tests and holds what the programs registered there: TestRegistry gives the run a registry of
 * its own, which the programs the tests start inherit. RegisteredExplorers keeps the explorer
 * registrations as they were before a test and puts them back after it. Programs run the
 * project's programs from the test folder under mono, as the README starts them, with
 * MONO_IOMAP=all so the simulation finds its flash image.
 */
using System;
using System.Diagnostics;
using System.IO;
using Agilent.BasebandStudio.N5101A.Pci;
using Agilent.BasebandStudio.N5101A.Remote;
using Agilent.BasebandStudio.N5101A.Runtime;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    internal class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Agilent.BasebandStudio.Tests
{
    internal static class TestRegistry
    {
        /// <summary>
        /// Before any test, moves mono's LocalMachine registry to an empty folder beside the tests.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseAnEmptyRegistry()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
        }
    }

    public class RegisteredExplorers : IDisposable
    {
        private Type[] _Before = N5101AExplorerServices.GetRegisteredTypes();

        /// <summary>
        /// Registers the PCI and remote explorers, as RegisterExplorers does.
        /// </summary>
        public RegisteredExplorers()
        {
            N5101AExplorerServices.UnregisterAll();
            N5101AExplorerServices.Register(typeof(PciMercuryExplorer));
            N5101AExplorerServices.Register(typeof(RemoteMercuryExplorer));
        }

        public void Dispose()
        {
            N5101AExplorerServices.UnregisterAll();
            foreach (Type type in _Before)
            {
                N5101AExplorerServices.Register(type);
            }
        }
    }

    public static class Programs
    {
        public static Process Start(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        public static void Run(string program)
        {
            Process process = Start(program, "");
            Assert.True(process.WaitForExit(60000));
            Assert.Equal(0, process.ExitCode);
        }

    }

    /// <summary>
    /// The simulation example, run under the given card name from when it says the card is
    /// published until Dispose presses Enter and it has withdrawn the card.
    /// </summary>
    public class SimulatedCard : IDisposable
    {
        private Process _Process;

        public SimulatedCard(string name)
        {
            _Process = Programs.Start("SimulatedN5101A.exe", name);
            Assert.Contains("published", _Process.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            _Process.StandardInput.WriteLine();
            Assert.True(_Process.WaitForExit(30000));
        }
    }
}
