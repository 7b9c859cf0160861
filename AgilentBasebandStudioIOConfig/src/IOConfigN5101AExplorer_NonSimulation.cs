/*
 * Builds the list of card objects for real hardware. Discover asks the hardware library for every
 * card and for every card-and-source pairing. It wraps each card in an
 * IOConfigN5101A_NonSimulation, then attaches a source configuration for each pairing whose card
 * address equals that card's address. Pairings that match no card are dropped. A card with no
 * pairing is still returned, with an empty configuration list.
 */
using System;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Resources;
using System.Collections;


namespace Agilent.BasebandStudio.IOConfig
{
    internal class IOConfigN5101AExplorer_NonSimulation: IOConfigN5101AExplorer
    {
        public IOConfigN5101AExplorer_NonSimulation() {
      
		}

        #region Overrides of IOConfigN5101AExplorer

        public override IOConfigN5101A[] Discover()
        {
            ArrayList returnArrayList = new ArrayList();

            N5101AResourceList mercuryResources = DiscoverMercuryResources();
            ResourceList mercurySourcePairResources = DiscoverMercurySourcePairResources();

            IOConfigN5101A ioConfigN5101A = null;
            IOConfigN5101ASourceConfig ioConfigN5101ASourceConfig = null;

            foreach (N5101AResource mercuryResource in mercuryResources)
            {
                ioConfigN5101A = CreateN5101A(mercuryResource);
                foreach (MercurySourcePairResource mercurySourcePairResource in mercurySourcePairResources)
                {
                    // Address equality is the only link between a card and a pairing. The inner
                    // loop does not stop at the first match, so a card that matches two pairings
                    // gets two source configurations.
                    if (mercuryResource.Address.Equals(mercurySourcePairResource.Address.Mercury))
                    {
                        ioConfigN5101ASourceConfig = new IOConfigN5101ASourceConfig(ioConfigN5101A,
                            CreateSource(mercurySourcePairResource));
                        // Discovered pairings go in through AddAlreadyRegistered, whereas
                        // IOConfigN5101A.AddConfigurationWith uses Add.
                        ioConfigN5101A.ConfigManager.N5101ASourceConfigList.AddAlreadyRegistered(
                            ioConfigN5101ASourceConfig);
                    }
                }
                returnArrayList.Add(ioConfigN5101A);
            }

            IOConfigN5101A[] returnArray = new IOConfigN5101A[returnArrayList.Count];
            returnArrayList.CopyTo( returnArray );
            return returnArray;
        }

        #endregion

        private N5101AResourceList DiscoverMercuryResources()
        {
            return N5101AExplorer.Discover();
        }

        private ResourceList DiscoverMercurySourcePairResources()
        {
            return MercurySourcePairExplorer.Discover();
        }

        private IOConfigAddressRegistrar CreateAddressRegistrar() {
				
			return new IOConfigAddressRegistrar_NonSimulation();
		}

        /// <summary>
        /// Constructing the card object opens a session to read its name and bar code from flash,
        /// so each card is accessed once during discovery.
        /// </summary>
        private IOConfigN5101A CreateN5101A(N5101AResource mercuryResource)
        {
            return new IOConfigN5101A_NonSimulation(mercuryResource);
        }

        private IOConfigN5101APeerSource CreateSource(MercurySourcePairResource pair)
        {
            return new IOConfigN5101APeerSource_NonSimulation(pair);
        }
    }
}
