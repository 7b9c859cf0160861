/*
 * Builds simulated card objects from the flags in an IOConfigAppConfig, so the rest of the program
 * can run without hardware. Discover makes four simulated signal sources, then creates up to two
 * simulated cards, each only when its flag says Windows recognizes it. For each card created,
 * RecreateExistingN5101ASourceConfig looks up which simulated instrument the settings name as
 * connected and, if there is one, attaches a single source configuration. The four source objects
 * are shared, so if both cards name the same instrument, both configurations wrap the same source
 * object.
 */
using System;
using Agilent.BasebandStudio.N5101A.Pci;
using System.Collections;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// Responsible for the discovery of simulated N5101A instruments.
    /// </summary>
    internal class IOConfigN5101AExplorer_Simulation : IOConfigN5101AExplorer
    {
        #region Private Members

        //=============================
        // Application simulation flags
        //=============================

        private IOConfigAppConfig _AppConfig = null;

        #endregion

        #region Public Members

        /// <summary>
        /// appConfig is kept for every Discover call and handed to each simulated card and source.
        /// A null value fails in Discover at the first flag read.
        /// </summary>
        public IOConfigN5101AExplorer_Simulation(IOConfigAppConfig appConfig)
        {
            _AppConfig = appConfig;
        }

        #endregion

        #region Overrides of IOConfigN5101AExplorer

        public override IOConfigN5101A[] Discover()
        {
            ArrayList returnArrayList = new ArrayList();

            //=========================
            // Create N5101A Peer list
            //=========================

            IOConfigN5101APeerSource source1 = 
                new IOConfigN5101APeerSource_Simulation(SimulatedInstrumentId.Instrument_1, _AppConfig);
            IOConfigN5101APeerSource source2 = 
                new IOConfigN5101APeerSource_Simulation(SimulatedInstrumentId.Instrument_2, _AppConfig);
            IOConfigN5101APeerSource source3 = 
                new IOConfigN5101APeerSource_Simulation(SimulatedInstrumentId.Instrument_3, _AppConfig);
            IOConfigN5101APeerSource source4 = 
                new IOConfigN5101APeerSource_Simulation(SimulatedInstrumentId.Instrument_4, _AppConfig);

            // The order must match the case mapping in RecreateExistingN5101ASourceConfig:
            // Instrument_1 is index 0, up to Instrument_4 at index 3.
            IOConfigN5101APeerSource[] sourceList = new IOConfigN5101APeerSource[] { source1, source2, source3, source4 };

            IOConfigN5101A n5101A_1;
            IOConfigN5101A n5101A_2;

            //=================================
            // Create N5101A list, add existing
            // configurations to appropriate list
            //=============================

            IOConfigN5101A[] returnArray;

            // When both recognition flags are false, the returned array is empty.
            if (_AppConfig.N5101A_1_IsRecognizedByWindows)
            {
                n5101A_1 = new IOConfigN5101A_Simulation(SimulatedN5101AId.N5101A_1, _AppConfig);
                returnArrayList.Add(n5101A_1);

                // re-create configurations
                this.RecreateExistingN5101ASourceConfig(n5101A_1, _AppConfig.N5101A_1_ConnectedInstrument, sourceList);
            }
            
            if (_AppConfig.N5101A_2_IsRecognizedByWindows)
            {
                n5101A_2 = new IOConfigN5101A_Simulation(SimulatedN5101AId.N5101A_2, _AppConfig);
                returnArrayList.Add(n5101A_2);

                // re-create configurations
                this.RecreateExistingN5101ASourceConfig(n5101A_2, _AppConfig.N5101A_2_ConnectedInstrument, sourceList); 
            }

            returnArray = new IOConfigN5101A[returnArrayList.Count];
            returnArrayList.CopyTo(returnArray, 0);
            return returnArray;
        }

        #endregion

        /// <summary>
        /// At most one configuration is attached per call. None, or any id not listed, leaves the
        /// card with no configuration.
        /// </summary>
        private void RecreateExistingN5101ASourceConfig(IOConfigN5101A n5101A,
            SimulatedInstrumentId n5101AConnectedInstrumentId, IOConfigN5101APeerSource[] sourceList)
        {
            IOConfigN5101APeerSource iOConfigN5101APeerSource = null;
            IOConfigN5101ASourceConfig iOConfigN5101ASourceConfig = null;

            switch (n5101AConnectedInstrumentId)
            {
                case SimulatedInstrumentId.Instrument_1:
                    iOConfigN5101APeerSource = sourceList[0];
                    break;
                case SimulatedInstrumentId.Instrument_2:
                    iOConfigN5101APeerSource = sourceList[1];
                    break;
                case SimulatedInstrumentId.Instrument_3:
                    iOConfigN5101APeerSource = sourceList[2];
                    break;
                case SimulatedInstrumentId.Instrument_4:
                    iOConfigN5101APeerSource = sourceList[3];
                    break;
                case SimulatedInstrumentId.None:
                    iOConfigN5101APeerSource = null;
                    break;
                default:
                    iOConfigN5101APeerSource = null;
                    break;
            }

            if (iOConfigN5101APeerSource != null)
            {
                iOConfigN5101ASourceConfig = new IOConfigN5101ASourceConfig(n5101A, iOConfigN5101APeerSource);
                // Uses AddAlreadyRegistered, the same call the hardware explorer uses for
                // discovered pairings.
                n5101A.ConfigManager.N5101ASourceConfigList.AddAlreadyRegistered(iOConfigN5101ASourceConfig);
            }
        }
    }
}
