/*
 * Creates one MercurySourcePairResource per configured pair address and returns them in a new
 * list. Each call builds fresh resources, including a new Mercury lookup through N5101AExplorer
 * for every pair.
 */
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Discovers Mercury-source pair resources on the platform.
    /// </summary>
    public class MercurySourcePairExplorer
    {
        public static ResourceList Discover()
        {
            ResourceList list = new ResourceList();
            AddressList addresses = DiscoveryManager.GetAddressList(typeof(MercurySourcePairAddress));
            foreach (MercurySourcePairAddress address in addresses)
            {
                list.Add(new MercurySourcePairResource(address));
            }
            return list;
        }
    }
}
