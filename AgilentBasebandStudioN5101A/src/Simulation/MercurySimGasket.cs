/*
 * Simulates the gasket interface one clock cycle at a time. NextClockCycle steps the
 * register-access handshake, the inbound stream and the outbound stream in turn, reading inputs
 * from _ToGasket and setting outputs in _FromGasket. Application threads reach it through the
 * MercurySimulation overrides. U2 register reads and writes pass one pending access to the clocked
 * side through shared fields and two events, then block until a later cycle finishes it. Stream
 * calls go to the two stream subsystems. U1 registers read or set app signals, LEDs and a test
 * register under _AppSignalsMutex, the same mutex that guards the FromGasket and ToGasket
 * exchanges.
 */
using System.Threading;

namespace Agilent.BasebandStudio.N5101A.Simulation
{
    //===============================================================================

    public class MercurySimGasket : MercurySimulation
    {
        //
        // Register access subsystem
        //

        bool _RegisterRead = false;
        /// <summary>
        /// These fields carry a single pending access from the application thread to the clock
        /// side, and _RegisterValue also carries a read result back.
        /// </summary>
        ushort _RegisterAddress = 0;
        ulong _RegisterValue = 0;

        /// <summary>
        /// Set by the application thread to hand over an access. Because it is an AutoResetEvent,
        /// the clock side's zero-timeout poll consumes each hand-over exactly once.
        /// </summary>
        AutoResetEvent _RegisterAccessReady = new AutoResetEvent(false);
        /// <summary>
        /// Set by the clock side when a write strobe has been raised or when read data has arrived;
        /// the blocked U2 register call waits on it.
        /// </summary>
        AutoResetEvent _RegisterAccessDone = new AutoResetEvent(false);
        /// <summary>
        /// True from the cycle that raises RegCmdR until the cycle that sees RegDataOutDav. While
        /// it is true, no new access starts.
        /// </summary>
        bool _RegisterAccessWaitingForSandbox = false;
        
        /// <summary>
        /// Each call is one clock. The order matters: first drop the strobe raised last cycle, then
        /// look for a finished read, then start a new access. For example, a read raised in cycle N
        /// has RegCmdR cleared in cycle N+1 and completes in whichever later cycle shows
        /// RegDataOutDav. Because the completion check comes before the start step, a new access
        /// can begin in the same cycle that a read finishes.
        /// </summary>
        void RegisterAccessNextClockCycle()
        {
            //
            // Clear the register access strobes (one clock cycle only)
            //

            if (_FromGasket.RegCmdW)
            {
                _FromGasket.RegCmdW = false;
            }
            else if (_FromGasket.RegCmdR)
            {
                _FromGasket.RegCmdR = false;
            }

            //
            // Check if request has completed
            // If so notify the application thread and reset the state
            //

            if (_RegisterAccessWaitingForSandbox)
            {
                if (_ToGasket.RegDataOutDav)
                {
                    _RegisterValue = _ToGasket.RegDataOut;
                    _RegisterAccessDone.Set();
                    _RegisterAccessWaitingForSandbox = false;
                }
            }

            //
            // Initiate a new register access, if any
            //    

            if (!_RegisterAccessWaitingForSandbox)
            {
                // A zero timeout polls without blocking, so the clock never stalls while no access
                // is pending.
                if (_RegisterAccessReady.WaitOne(0, false) == true)
                {
                    if (_RegisterRead)
                    {
                        _FromGasket.RegCmdR = true;
                        _FromGasket.RegDataAddr = _RegisterAddress;
                        _RegisterAccessWaitingForSandbox = true;
                    }
                    else
                    {
                        _FromGasket.RegCmdW = true;
                        _FromGasket.RegDataAddr = _RegisterAddress;
                        _FromGasket.RegDataIn = _RegisterValue;
                        // A write counts as done as soon as its strobe is raised.
                        // OnWriteU2Register returns without waiting for any reply from the
                        // sandbox.
                        _RegisterAccessDone.Set();
                    }
                }
            }
        }

        //
        // Streaming subsystem (Direction IN)
        //

        StreamInSubsystem _StreamInSubsystem = new StreamInSubsystem();

        /// <summary>
        /// Feeds the sandbox's pop signal into the inbound stream subsystem for one cycle, then
        /// publishes that subsystem's data and data-available outputs.
        /// </summary>
        void StreamInNextClockCycle()
        {
            //
            // Compute outputs
            //

            StreamInSubsystem.FromSandboxToGasketSignals toGasket;
            toGasket.Pop = _ToGasket.StreamInPop;

            StreamInSubsystem.FromGasketToSandboxSignals fromGasket = _StreamInSubsystem.NextClockCycle(toGasket);

            //
            // Set interface signals
            //
            
            _FromGasket.StreamIn = fromGasket.Data;
            _FromGasket.StreamInDav = fromGasket.DataAvailable;
        }

        //
        // Streaming subsystem (Direction OUT)
        //
        
        StreamOutSubsystem _StreamOutSubsystem = new StreamOutSubsystem();

        /// <summary>
        /// Feeds the sandbox's push, data and FIFO-reset inputs into the outbound stream subsystem
        /// for one cycle, then publishes its data-request and FIFO-count outputs.
        /// </summary>
        void StreamOutNextClockCycle()
        {
            //
            // Compute outputs
            //

            StreamOutSubsystem.FromSandboxToGasketSignals toGasket;
            toGasket.Push = _ToGasket.StreamOutPush;
            toGasket.Data = _ToGasket.StreamOut;
            toGasket.ResetFifo = _ToGasket.StreamOutResetFifo;

            StreamOutSubsystem.FromGasketToSandboxSignals fromGasket = _StreamOutSubsystem.NextClockCycle(toGasket);

            //
            // Set interface signals
            //

            _FromGasket.StreamOutDrq = fromGasket.DataRequest;
            _FromGasket.StreamOutFifoCount = fromGasket.FifoCount;
        }

        //
        // Simulated App Signals
        //

        Mutex _AppSignalsMutex = new Mutex();

        /// <summary>
        /// _FromGasket holds what the gasket drives toward the sandbox, and _ToGasket holds what
        /// the sandbox drives toward the gasket.
        /// </summary>
        MercurySimFromGasket _FromGasket;
        MercurySimToGasket _ToGasket;

        /// <summary>
        /// Hands out the whole outbound signal set, read under _AppSignalsMutex.
        /// </summary>
        public MercurySimFromGasket FromGasket
        {
            get
            {
                _AppSignalsMutex.WaitOne();
                MercurySimFromGasket result = _FromGasket;
                _AppSignalsMutex.ReleaseMutex();
                return result;
            }
        }

        /// <summary>
        /// Write-only. The sandbox side replaces the whole inbound signal set at once under
        /// _AppSignalsMutex, and the next NextClockCycle acts on it.
        /// </summary>
        public MercurySimToGasket ToGasket
        {
            set
            {
                _AppSignalsMutex.WaitOne();
                _ToGasket = value;
                _AppSignalsMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Sets the idle state: no register strobes, no inbound data, all app signals low.
        /// StreamOutDrq starts true, so the sandbox sees outbound data requested from the first
        /// cycle.
        /// </summary>
        public MercurySimGasket(string name) : base(name)
        {
            _FromGasket.RegCmdR = false;
            _FromGasket.RegCmdW = false;
            _FromGasket.RegDataAddr = 0;
            _FromGasket.RegDataIn = 0;

            _FromGasket.StreamOutDrq = true;

            _FromGasket.StreamIn = 0;
            _FromGasket.StreamInDav = false;

            _FromGasket.AppSignalOutput0 = false;
            _FromGasket.AppSignalOutput1 = false;
            _FromGasket.AppSignalOutput2 = false;
            _FromGasket.AppSignalOutput3 = false;

            _ToGasket.RegDataOut = 0;
            _ToGasket.RegDataOutDav = false;

            _ToGasket.StreamOut = 0;
            _ToGasket.StreamOutPush = false;
            _ToGasket.StreamInPop = false;

            _ToGasket.AppSignalInput0 = false;
            _ToGasket.AppSignalInput1 = false;
            _ToGasket.AppSignalInput2 = false;
            _ToGasket.AppSignalInput3 = false;
        }

        //
        // Implementation of MercurySimulation
        //

        bool _RearPanelLed = false;
        /// <summary>
        /// Held only here. Nothing on the clocked side reads or drives these fields, so they simply
        /// return what OnWriteU1Register last stored.
        /// </summary>
        bool _BoardLed = false;
        uint _TestRegister = 0;

        //

        public override uint OnReadU1Register(MercuryU1Register u1Register)
        {
            // The mutex is held for the whole switch, so a concurrent ToGasket replacement is seen
            // either entirely before or entirely after the read. Boolean registers read as 1 or 0,
            // TestRegister returns its full value, and any other register reads 0. ToU2 registers
            // report what the gasket drives; FromU2 registers report what the sandbox last
            // supplied.
            _AppSignalsMutex.WaitOne();
            uint result;

            switch (u1Register)
            {
                case MercuryU1Register.AppSignal0ToU2:
                    result = _FromGasket.AppSignalOutput0 ? 1u : 0u;
                    break;
                case MercuryU1Register.AppSignal1ToU2:
                    result = _FromGasket.AppSignalOutput1 ? 1u : 0u;
                    break;
                case MercuryU1Register.AppSignal2ToU2:
                    result = _FromGasket.AppSignalOutput2 ? 1u : 0u;
                    break;
                case MercuryU1Register.AppSignal3ToU2:
                    result = _FromGasket.AppSignalOutput3 ? 1u : 0u;
                    break;

                case MercuryU1Register.AppSignal0FromU2:
                    result = _ToGasket.AppSignalInput0 ? 1u : 0u;
                    break;
                case MercuryU1Register.AppSignal1FromU2:
                    result = _ToGasket.AppSignalInput1 ? 1u : 0u;
                    break;
                case MercuryU1Register.AppSignal2FromU2:
                    result = _ToGasket.AppSignalInput2 ? 1u : 0u;
                    break;
                case MercuryU1Register.AppSignal3FromU2:
                    result = _ToGasket.AppSignalInput3 ? 1u : 0u;
                    break;

                case MercuryU1Register.RearPanelLed:
                    result = _RearPanelLed ? 1u : 0u;
                    break;

                case MercuryU1Register.BoardLed:
                    result = _BoardLed ? 1u : 0u;
                    break;
                
                case MercuryU1Register.TestRegister:
                    result = _TestRegister;
                    break;

                default:
                    result = 0;
                    break;
            }

            _AppSignalsMutex.ReleaseMutex();
            return result;
        }

        /// <summary>
        /// Any nonzero value sets a signal or LED. For example, writing 2 to AppSignal0ToU2 stores
        /// true, which reads back as 1. TestRegister keeps the full value. Writes to FromU2
        /// registers and to unlisted registers are ignored.
        /// </summary>
        public override void OnWriteU1Register(MercuryU1Register u1Register, uint registerValue)
        {
            _AppSignalsMutex.WaitOne();

            switch (u1Register)
            {
                case MercuryU1Register.AppSignal0ToU2:
                    _FromGasket.AppSignalOutput0 = (registerValue != 0);
                    break;

                case MercuryU1Register.AppSignal1ToU2:
                    _FromGasket.AppSignalOutput1 = (registerValue != 0);
                    break;

                case MercuryU1Register.AppSignal2ToU2:
                    _FromGasket.AppSignalOutput2 = (registerValue != 0);
                    break;

                case MercuryU1Register.AppSignal3ToU2:
                    _FromGasket.AppSignalOutput3 = (registerValue != 0);
                    break;

                case MercuryU1Register.RearPanelLed:
                    _RearPanelLed = (registerValue != 0);
                    break;

                case MercuryU1Register.BoardLed:
                    _BoardLed = (registerValue != 0);
                    break;

                case MercuryU1Register.TestRegister:
                    _TestRegister = registerValue;
                    break;

                default:
                    break;
            }

            _AppSignalsMutex.ReleaseMutex();
        }

        public override void OnConfigureU2(byte[] bytes)
        {
            // No-op, since the simulated ASIC is always configured
        }

        /// <summary>
        /// The request fields are filled before Ready is set, so the clock side finds them when it
        /// consumes the event. The call blocks until some NextClockCycle sees RegDataOutDav, which
        /// means it returns only while something keeps calling NextClockCycle.
        /// </summary>
        public override ulong OnReadU2Register(ushort address)
        {
            _RegisterRead = true;
            _RegisterAddress = address;

            _RegisterAccessReady.Set();
            _RegisterAccessDone.WaitOne();

            return _RegisterValue;
        }

        /// <summary>
        /// Returns after the clock cycle that raises RegCmdW and RegDataIn; the strobe drops on the
        /// following cycle.
        /// </summary>
        public override void OnWriteU2Register(ushort address, ulong value)
        {
            _RegisterRead = false;
            _RegisterAddress = address;
            _RegisterValue = value;

            _RegisterAccessReady.Set();
            _RegisterAccessDone.WaitOne();
        }

        /// <summary>
        /// Data leaving U2 is handled by the outbound (StreamOut) subsystem, which receives the
        /// buffer slice wrapped in a StreamRequest through its InvokeRequest.
        /// </summary>
        public override void OnStreamFromU2(byte[] buffer, int offset, int count)
        {
            StreamRequest request = new StreamRequest(buffer, offset, count);
            _StreamOutSubsystem.InvokeRequest(request);
        }

        /// <summary>
        /// Data going to U2 is handled by the inbound (StreamIn) subsystem.
        /// </summary>
        public override void OnStreamToU2(byte[] buffer, int offset, int count)
        {
            StreamRequest request = new StreamRequest(buffer, offset, count);
            _StreamInSubsystem.InvokeRequest(request);
        }

        /// <summary>
        /// One simulated clock tick. All three steps read the current _ToGasket and update
        /// _FromGasket.
        /// </summary>
        public void NextClockCycle()
        {
            RegisterAccessNextClockCycle();

            StreamInNextClockCycle();

            StreamOutNextClockCycle();
        }
    }
}
