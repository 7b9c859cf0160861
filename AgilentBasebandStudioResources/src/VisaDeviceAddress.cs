/*
 * The address of an instrument reached through VISA: its VISA resource name, such as
 * "TCPIP0::192.0.2.1::INSTR" or "GPIB0::19::INSTR", which is also the address's text.
 */
using System;

namespace Agilent.BasebandStudio.Visa
{
    [Serializable]
    public class VisaDeviceAddress : Address
    {
        public VisaDeviceAddress(String visaResourceName)
            : base(visaResourceName)
        {
        }

        public String VisaResourceName
        {
            get { return Text; }
        }
    }
}
