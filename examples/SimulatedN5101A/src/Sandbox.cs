/*
 * The smallest sandbox behind a simulated gasket. Each clock cycle it reads what the gasket drives
 * and answers on the next one: a register write stores its value, a register read is answered with
 * the value last written to that address (0 before any write), and every value that comes in on
 * the inbound stream goes back out on the outbound stream once the gasket requests data. Run clocks
 * the gasket about once a millisecond, without end.
 */
using System.Collections;
using System.Threading;
using Agilent.BasebandStudio.N5101A.Simulation;

namespace SimulatedN5101A
{
    public class Sandbox
    {
        private MercurySimGasket _Gasket;
        private MercurySimToGasket _ToGasket;
        private Hashtable _Registers = new Hashtable();

        /// <summary>
        /// Values taken from the inbound stream and not yet pushed out.
        /// </summary>
        private Queue _Loopback = new Queue();

        public Sandbox(MercurySimGasket gasket)
        {
            _Gasket = gasket;
        }

        public void Run()
        {
            while (true)
            {
                NextClockCycle();
                Thread.Sleep(1);
            }
        }

        public void NextClockCycle()
        {
            _Gasket.NextClockCycle();
            MercurySimFromGasket fromGasket = _Gasket.FromGasket;

            // A pop set on seeing data available takes a value this cycle, and a push set on seeing
            // a data request hands one over.
            if (_ToGasket.StreamInPop)
            {
                _Loopback.Enqueue(fromGasket.StreamIn);
            }
            if (_ToGasket.StreamOutPush)
            {
                _Loopback.Dequeue();
            }

            if (fromGasket.RegCmdW)
            {
                _Registers[fromGasket.RegDataAddr] = fromGasket.RegDataIn;
            }

            MercurySimToGasket toGasket = new MercurySimToGasket();
            toGasket.RegDataOutDav = fromGasket.RegCmdR;
            if (fromGasket.RegCmdR && _Registers.Contains(fromGasket.RegDataAddr))
            {
                toGasket.RegDataOut = (ulong)_Registers[fromGasket.RegDataAddr];
            }

            toGasket.StreamInPop = fromGasket.StreamInDav;
            toGasket.StreamOutPush = fromGasket.StreamOutDrq && (_Loopback.Count > 0);
            if (toGasket.StreamOutPush)
            {
                toGasket.StreamOut = (ulong)_Loopback.Peek();
            }

            _ToGasket = toGasket;
            _Gasket.ToGasket = toGasket;
        }
    }
}
