/*
 * Builds the four device lists that the base IOConfigVisaDevices exposes from simulated
 * instrument settings: it asks the app config about four fixed instruments. It keeps the object it
 * was built from, rebuilds all four lists each time a member is clarified and only then raises the
 * event, so handlers see the latest classification. The rebuilt lists go to the base class
 * through Reset in a fixed order.
 */
using System;
using System.Collections;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// Summary description for IOConfigVisaDevices.
    /// </summary>
    internal class IOConfigVisaDevices_Simulation : IOConfigVisaDevices
    {
        /// <summary>
        /// The appconfig object.
        /// </summary>
        private IOConfigAppConfig _AppConfig = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appConfig"></param>
        public IOConfigVisaDevices_Simulation(IOConfigAppConfig appConfig)
        {
            // Kept so OnMemberClarified can read the app config again and rebuild from its current
            // settings.
            _AppConfig = appConfig;
            Mount(appConfig);
        }
		
		/// <summary>
        /// Remounts the device lists and raises the MemberClarified event.
        /// </summary>
        /// <param name="args">
        /// The args to provide.
        /// </param>
        protected override void OnMemberClarified(EventArgs args)
        {
            // As in the non-simulated variant, the lists are rebuilt before the event is raised.
            Mount(_AppConfig);
            base.OnMemberClarified(args);
        }

        private void Mount(IOConfigAppConfig appConfig)
        {
            ArrayList compatibleSourceList = new ArrayList();
            ArrayList upgradeableSourceList = new ArrayList();
            // The simulation never produces incompatible devices, so this list always reaches
            // Reset empty.
            ArrayList incompatibleSourceList = new ArrayList(); // Explicitly empty, always
            ArrayList unclarifiedVisaDeviceList = new ArrayList();

            // Exactly four instruments are simulated and visited in this order, so each category
            // lists them in Instrument_1 to Instrument_4 order.
            AddToListAsAppropriate(SimulatedInstrumentId.Instrument_1, appConfig, compatibleSourceList, upgradeableSourceList, unclarifiedVisaDeviceList);
            AddToListAsAppropriate(SimulatedInstrumentId.Instrument_2, appConfig, compatibleSourceList, upgradeableSourceList, unclarifiedVisaDeviceList);
            AddToListAsAppropriate(SimulatedInstrumentId.Instrument_3, appConfig, compatibleSourceList, upgradeableSourceList, unclarifiedVisaDeviceList);
            AddToListAsAppropriate(SimulatedInstrumentId.Instrument_4, appConfig, compatibleSourceList, upgradeableSourceList, unclarifiedVisaDeviceList);
            // Reset reffed Collections...
            //call Reset in IOConfigVisaDevices base class
            Reset(
                compatibleSourceList
                , upgradeableSourceList
                , incompatibleSourceList
                , unclarifiedVisaDeviceList
                );
        }

        private void AddToListAsAppropriate(SimulatedInstrumentId id, IOConfigAppConfig appConfig
            , ArrayList compatibleSourceList 
            , ArrayList upgradeableSourceList 
            , ArrayList unclarifiedVisaDeviceList)
        {
            // An instrument switched off in the app config is treated as not yet identified rather
            // than dropped.
            if (!appConfig.GetIsOn(id))
            {
                IOConfigN5101APotentialPeerUnclarified_Simulation unclarifiedSimulatedN5101ASource = new IOConfigN5101APotentialPeerUnclarified_Simulation(id, appConfig);
                unclarifiedVisaDeviceList.Add(unclarifiedSimulatedN5101ASource);
            }
            else
            {
                IOConfigSourceDetails details = appConfig.GetSourceDetails(id);
                // A switched-on instrument whose model does not qualify falls through both
                // branches and joins no list. For example, Instrument_3 switched on with a
                // non-qualifying model ends up in none of the four lists.
                if (details.IsN5101ACompatibleModel)
                {
                    // A qualifying model with the required option becomes a peer source. The same
                    // model without the option becomes an upgradeable source, built from details
                    // rather than from the id.
                    if (details.HasN5101ARequiredOption)
                    {
                        IOConfigN5101APeerSource acmSource = new IOConfigN5101APeerSource_Simulation(id, appConfig);
                        compatibleSourceList.Add(acmSource);
                    }
                    else
                    {
                        {
                            IOConfigN5101APotentialPeerUpgradeable upgradeableSource = new IOConfigN5101APotentialPeerUpgradeable(details);
                            upgradeableSourceList.Add(upgradeableSource);
                        }
                    }
                }
            }
        }

    }
}
