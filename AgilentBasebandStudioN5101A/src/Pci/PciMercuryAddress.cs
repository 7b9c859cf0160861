/*
 * The address of a card on the PCI bus, by bus and device number; its text reads "PCI::bus::device".
 */
using System;

namespace Agilent.BasebandStudio.N5101A.Pci
{
    [Serializable]
    public class PciMercuryAddress : Address
    {
        public PciMercuryAddress(int busNumber, int deviceNumber)
            : base("PCI::" + busNumber + "::" + deviceNumber)
        {
        }
    }
}
