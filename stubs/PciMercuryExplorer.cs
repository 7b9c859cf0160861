/*
 * Stand-in for the card driver's PCI explorer. There are no N5101A PCI boards, nor their driver,
 * on these machines, so it finds none: Discover leaves the caller's list as it is. Cards are
 * found through RemoteMercuryExplorer instead, from a published simulation.
 */
using System.Collections;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A.Pci
{
    public class PciMercuryExplorer : InternalN5101AExplorer
    {
        public void Discover(ArrayList resourceList)
        {
        }
    }
}
