/*
 * Talks to a real card through the hardware library for everything the base card leaves abstract.
 * Each operation follows the same pattern: acquire the resource, create and open a session, do the
 * work, then call CloseAndRelease, which closes the session and releases the resource. Name and bar code
 * are read from the card's flash once, in the constructor, and name changes are written back to
 * flash. The loopback routines load a bitstream embedded in this assembly into U2 with
 * ConfigureU2, pulse the gasket reset and set the mode register. The external fixture test then
 * writes walking-ones and walking-zeros patterns and checks each readback.
 */
using System;
using Agilent.BasebandStudio.N5101A;
using System.IO;
using System.Reflection;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// For non-simulation purposes
    /// </summary>
    internal class IOConfigN5101A_NonSimulation : IOConfigN5101A
    {
        /// <summary>
        /// Used as the Acquire timeout for the light and name-saving paths; the test, reset and
        /// flash-loading paths pass TimeSpan.Zero instead.
        /// </summary>
        static readonly int m_timeout_sec = 1;

        const ushort LvdsA_ModeControlAddress = 0x7730;
        const ulong ForwardDCInternalLoopbackMode = 2;
        const ulong ForwardDCExternalFixtureRequiredMode = 0;
        const ushort LvdsA_DCTestInputsAddress = 0x7750;
        const ushort LvdsA_DCTestOutputsAddress = 0x7758;

        /// <summary>
        /// DoWalkingTests writes these values in order, and the first mismatch ends the test.
        /// </summary>
        static readonly ulong[] DCWalkingOnesVals = new ulong[] {
            0x00000,
            0x80000, 0x40000, 0x20000, 0x10000,
            0x08000, 0x04000, 0x02000, 0x01000,
            0x00800, 0x00400, 0x00200, 0x00100,
            0x00080, 0x00040, 0x00020, 0x00010,
            0x00008, 0x00004, 0x00002, 0x00001,
            0x00000 };

        /// <summary>
        /// Run only after the walking-ones pattern has passed.
        /// </summary>
        static readonly ulong[] DCWalkingZerosVals = new ulong[] {
            0xFFFFF,
            0x7FFFF, 0xBFFFF, 0xDFFFF, 0xEFFFF,
            0xF7FFF, 0xFBFFF, 0xFDFFF, 0xFEFFF,
            0xFF7FF, 0xFFBFF, 0xFFDFF, 0xFFEFF,
            0xFFF7F, 0xFFFBF, 0xFFFDF, 0xFFFEF,
            0xFFFF7, 0xFFFFB, 0xFFFFD, 0xFFFFE,
            0xFFFFF };

        N5101AResource _N5101AResource = null;

        #region Constructors

        /// <summary>
        /// Reads name and bar code from flash during construction, so the card must be reachable to
        /// build this object. The base constructor has already created the config manager by then.
        /// </summary>
        public IOConfigN5101A_NonSimulation(N5101AResource mercuryResource) : 
            base(mercuryResource.Address, new IOConfigAddressRegistrar_NonSimulation())
        {
            _N5101AResource = mercuryResource;
            this.LoadFlashProperties();
        }

        #endregion

        #region Overrides

        public override string Description
        {
            get 
            {
                return _N5101AResource.Description;
            }
        }

        /// <summary>
        /// Each get or set opens its own session, so reading and then writing the light acquires
        /// the card twice.
        /// </summary>
        public override bool Led
        {
            get 
            {
                bool led = false;

                _N5101AResource.Acquire(TimeSpan.FromSeconds(m_timeout_sec));
                N5101ASession session = null;
                try
                {
                    session = _N5101AResource.CreateSession();
                    session.Open();
                    led = session.RearPanelLed;
                }
                finally
                {
                    CloseAndRelease(session, _N5101AResource);
                }

                return led;
            }
            set 
            {
                _N5101AResource.Acquire(TimeSpan.FromSeconds(m_timeout_sec));
                N5101ASession session = null;
                try
                {
                    session = _N5101AResource.CreateSession();
                    session.Open();
                    session.RearPanelLed = value;
                }
                finally
                {
                    CloseAndRelease(session, _N5101AResource);
                }
            }
        }

        public override void DoLvdsResetAfterLoopbackTest()
        {
            // After a loopback test, only a reset or bd-to-bd communication will clear
            // any remaining loopback state.  Unfortunately, a reset will trigger a loss
            // of Window's ability to recognize the board and I don't want to do that while
            // trying to run the test.  The recommended approach is to do a power cycle,
            // but this is not possible on the three standard IO Config architectures.
            // The next best thing is to reconfigure U2.
            N5101ASession session = null;
            // CloseAndRelease runs in finally, so the resource is released even when loading throws.
            // Unlike the two test methods, any exception still reaches the caller.
            try
            {
                _N5101AResource.Acquire(TimeSpan.Zero);
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

                string manifResName = @"Agilent.BasebandStudio.IOConfig.U2ConfigReset.bit";

                // GetManifestResourceStream returns null for a name that is not embedded, and the
                // Length read that follows then throws.
                Stream file = assembly.GetManifestResourceStream(manifResName);

                session = _N5101AResource.CreateSession();
                session.Open();
                session.ConfigureU2(file, (int)file.Length);
                file.Close();
            }
            finally
            {
                CloseAndRelease(session, _N5101AResource);
            }
        }

        /// <summary>
        /// Only prepares the card: after loading the internal-loopback image and resetting the
        /// gasket, it sets the mode register to ForwardDCInternalLoopbackMode and returns without
        /// writing or checking any pattern. Any exception becomes false, so true means only that
        /// every step ran.
        /// </summary>
        public override bool ProvideLvdsAInternalLoopback()
        {
            bool passed = true;
            N5101ASession session = null;
            try
            {

                _N5101AResource.Acquire(TimeSpan.Zero);
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

                string manifResName = @"Agilent.BasebandStudio.IOConfig.U2ConfigInternalLoopbackTest.bit";

                Stream file = assembly.GetManifestResourceStream(manifResName);

                session = _N5101AResource.CreateSession();
                session.Open();
                session.ConfigureU2(file, (int)file.Length);
                file.Close();

                this.ResetGasket(session);

                session.WriteU2Register(LvdsA_ModeControlAddress, ForwardDCInternalLoopbackMode);
            }
            catch (Exception)
            {
                passed = false;
            }
            finally
            {
                CloseAndRelease(session, _N5101AResource);
            }


            return passed;
        }

        /// <summary>
        /// Sets the mode register to ForwardDCExternalFixtureRequiredMode, so written values must
        /// come back through the external fixture. Walking ones run first, and walking zeros run
        /// only if ones passed. Any exception from loading, register access or the patterns yields
        /// false instead of propagating.
        /// </summary>
        public override bool DoLvdsAExternalFixtureLoopbackTest()
        {
            bool passed = false;
            N5101ASession session = null;
            try
            {
                _N5101AResource.Acquire(TimeSpan.Zero);
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

                string manifResName = @"Agilent.BasebandStudio.IOConfig.U2ConfigExternalLoopbackTest.bit";

                Stream file = assembly.GetManifestResourceStream(manifResName);

                session = _N5101AResource.CreateSession();
                session.Open();
                session.ConfigureU2(file, (int)file.Length);
                file.Close();

                ResetGasket(session);

                session.WriteU2Register(LvdsA_ModeControlAddress, ForwardDCExternalFixtureRequiredMode);

                passed = DoWalkingTests(session,
                    LvdsA_DCTestInputsAddress,
                    LvdsA_DCTestOutputsAddress,
                    DCWalkingOnesVals);
                if (passed)
                {
                    passed = DoWalkingTests(session,
                        LvdsA_DCTestInputsAddress,
                        LvdsA_DCTestOutputsAddress,
                        DCWalkingZerosVals);
                }
            }
            catch (Exception)
            {
                // discontinue testing
                passed = false;
            }
            finally
            {
                CloseAndRelease(session, _N5101AResource);
            }
            return passed;
        }

        /// <summary>
        /// Called by the base Name setter after the 21-character cut. It writes the name into the
        /// flash utility area over a fresh session.
        /// </summary>
        protected override void PersistName(string name)
        {
            _N5101AResource.Acquire(TimeSpan.FromSeconds(m_timeout_sec));
            N5101ASession session = null;
            try
            {
                session = _N5101AResource.CreateSession();
                session.Open();
                session.Flash.UtilityArea.Name = name;
            }
            finally
            {
                CloseAndRelease(session, _N5101AResource);
            }
        }

        #endregion

        /// <summary>
        /// Uses the silent loaders so that loading neither writes the name back nor raises
        /// NameChanged.
        /// </summary>
        private void LoadFlashProperties()
        {
            _N5101AResource.Acquire(TimeSpan.Zero);
            N5101ASession session = null;
            try
            {
                session = _N5101AResource.CreateSession();
                session.Open();
                
                N5101AFlashUtilityArea flashUtilArea = session.Flash.UtilityArea;
                base.SilentLoadName(flashUtilArea.Name);
                base.SilentLoadBarCode(flashUtilArea.BarCode);
            }
            finally
            {
                CloseAndRelease(session, _N5101AResource);
            }
        }

        /// <summary>
        /// Write each val and then read back.
        /// When read back val does not match what we wrote, we return false.
        /// </summary>
        /// <param name="session">open session to the board</param>
        /// <param name="writeAddress">reg address to write value to</param>
        /// <param name="readbackAddress">reg address to read back from</param>
        /// <param name="vals">values to write to address</param>
        /// <returns>true when every value was read back unchanged</returns>
        private bool DoWalkingTests( N5101ASession session, ushort writeAddress, ushort readbackAddress,
            ulong[] vals)
        {
            int numVals = vals.Length;
            ulong writeVal = 0;
            ulong readVal = 0;
            bool passed = false;
            // Limit inputs to 20 bits, isolator card swaps inputs,
            // everything looks like a loop to U2
            for ( int i=0; i<numVals; i++)
            {
                // The same mask is applied to the written value and the read value, so the bits it
                // clears are never compared. For example, the ones entry 0x00100 masks to 0, so
                // that step writes 0 and passes only if the masked readback is 0.
                writeVal = vals[i] & 0xFFEFF;
                session.WriteU2Register(writeAddress, writeVal);

                readVal = 0xFFEFF & session.ReadU2Register(readbackAddress);
                passed = (readVal == writeVal);
                if (!passed)
                    return false;
            }
            // An empty vals array also returns true.
            return true;
        }

        /// <summary>
        /// A null session, as when an earlier step threw before the session was assigned, is
        /// skipped. Release is called whether or not a session was opened.
        /// </summary>
        private void CloseAndRelease( N5101ASession session, N5101AResource resource)
        {
            if (session != null)
                session.Close();
            resource.Release();
        }

        /// <summary>
        /// Pulses AppSignal3ToU2 true then false, leaving it false.
        /// </summary>
        private void ResetGasket( N5101ASession session)
        {
            session.AppSignal3ToU2 = true;
            session.AppSignal3ToU2 = false;
        }
    }
}
