/*
 * Turns every configured single channel fader address into a new resource tree and returns them as
 * a list; an empty address list gives an empty result.
 */
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    public class SingleChannelFaderExplorer
    {
        public static ResourceList Discover()
        {
            ResourceList list = new ResourceList();
            AddressList addresses = DiscoveryManager.GetAddressList(typeof(SingleChannelFaderAddress));
            foreach (SingleChannelFaderAddress address in addresses)
            {
                list.Add(new SingleChannelFaderResource(address));
            }
            return list;
        }
    }
}
