/*
 * The simulation library's example: publishes a simulated N5101A card under the name given on the
 * command line (MercurySimulation.Start), clocks its gasket with the smallest sandbox until Enter
 * or the end of the input, then withdraws the card (Stop), so the registry keeps no stale session.
 */
using System;
using System.Threading;
using Agilent.BasebandStudio.N5101A.Simulation;

namespace SimulatedN5101A
{
    class MainClass
    {
        static void Main(string[] args)
        {
            string name = (args.Length > 0) ? args[0] : "SimulatedN5101A";

            MercurySimGasket gasket = new MercurySimGasket(name);
            gasket.Start();

            Thread clock = new Thread(new ThreadStart(new Sandbox(gasket).Run));
            clock.IsBackground = true;
            clock.Start();

            Console.WriteLine("Simulated N5101A \"" + name + "\" is published; press Enter to stop it.");
            Console.ReadLine();

            gasket.Stop();
            Console.WriteLine("Simulated N5101A \"" + name + "\" is stopped.");

            // The gasket's subsystem threads never end by themselves.
            Environment.Exit(0);
        }
    }
}
