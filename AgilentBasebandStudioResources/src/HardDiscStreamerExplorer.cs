/*
 * Turns every configured hard disc streamer address into a new resource and returns them as a
 * list; an empty address list gives an empty result.
 */
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    public class HardDiscStreamerExplorer
    {
        public static ResourceList Discover()
        {
            ResourceList list = new ResourceList();
            AddressList addresses = DiscoveryManager.GetAddressList(typeof(HardDiscStreamerAddress));
            foreach (HardDiscStreamerAddress address in addresses)
            {
                list.Add(new HardDiscStreamerResource(address));
            }
            return list;
        }
    }
}
