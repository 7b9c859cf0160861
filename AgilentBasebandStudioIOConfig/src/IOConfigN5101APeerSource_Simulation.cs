/*
 * Stands in for a real signal generator when running in simulation, and never contacts an
 * instrument. Its address, details and on/LVDS flags all come from the application configuration
 * for one simulated instrument id. Display calls do nothing. The loopback test only reports
 * whether the configured instrument is both on and has good LVDS.
 */
using System;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.IOConfig
{
    internal class IOConfigN5101APeerSource_Simulation : IOConfigN5101APeerSource
    {
        private SimulatedInstrumentId     _SimulatedInstrumentId = SimulatedInstrumentId.None;

        private bool                      _IsOn                  = false;
        private bool                      _HasGoodLvds           = false;



        public IOConfigN5101APeerSource_Simulation(SimulatedInstrumentId id, IOConfigAppConfig appConfig) : base(new VisaDeviceAddress(appConfig.GetVisaResourceName(id)))
        {
            // Only None is rejected. Ids outside the four numbered ones reach the default branch
            // of Mount.
            if (id == SimulatedInstrumentId.None)
            {
                throw new System.ApplicationException("The passed SimulatedInstrumentId cannot be SimulatedInstrumentId.None");
            }

            _SimulatedInstrumentId = id;
            Mount(id, appConfig);
        }



        public override void WriteToDisplay(string message)
        {
            // not simulated
        }

        
        public override void ResetDisplay()
        {
            // not simulated
        }


        public override bool DoLvdsExternalFixtureLoopbackTest(bool isLoopback)
        {
            // For example, IsOn true with HasGoodLvds false gives false. isLoopback has no effect
            // on the result.
            return (_IsOn && _HasGoodLvds);
        }


        public override bool LoadDetails()
        {
            return false;
        }



        private void Mount(SimulatedInstrumentId id, IOConfigAppConfig appConfig)
        {
            IOConfigSourceDetails details = appConfig.GetSourceDetails(id);

            switch (id)
            {
                case SimulatedInstrumentId.Instrument_1: 
                    _IsOn = appConfig.Instrument_1_IsOn;
                    _HasGoodLvds = appConfig.Instrument_1_HasGoodLvds;
                    break;
                case SimulatedInstrumentId.Instrument_2: 
                    _IsOn = appConfig.Instrument_2_IsOn;
                    _HasGoodLvds = appConfig.Instrument_2_HasGoodLvds;
                    break;
                case SimulatedInstrumentId.Instrument_3: 
                    _IsOn = appConfig.Instrument_3_IsOn;
                    _HasGoodLvds = appConfig.Instrument_3_HasGoodLvds;
                    break;
                case SimulatedInstrumentId.Instrument_4: 
                    _IsOn = appConfig.Instrument_4_IsOn;
                    _HasGoodLvds = appConfig.Instrument_4_HasGoodLvds;
                    break;


                // Any id other than the four numbered ones leaves the instrument off with bad
                // LVDS, so its loopback test returns false.
                default:
                    // should never happen
                    _IsOn = false;
                    _HasGoodLvds = false;
                    break;
            }
            
            SourceDetails = details;
        }


    }

}
