/*
 * Turns every configured dual channel fader address into a new resource tree and returns them as a
 * list; an empty address list gives an empty result.
 */
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    public class DualChannelFaderExplorer
    {
        public static ResourceList Discover()
        {
            ResourceList list = new ResourceList();
            AddressList addresses = DiscoveryManager.GetAddressList(typeof(DualChannelFaderAddress));
            foreach (DualChannelFaderAddress address in addresses)
            {
                list.Add(new DualChannelFaderResource(address));
            }
            return list;
        }
    }
}
