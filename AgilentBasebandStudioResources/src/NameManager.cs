/*
 * Gives an address its name and turns a name back into its address. A name is the address's
 * text; the names handed back here are VISA resource names, so the address made from one is a
 * VisaDeviceAddress.
 */
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Resources
{
    public class NameManager
    {
        public static string GetName(Address address)
        {
            return address.Text;
        }

        public static Address GetAddress(string name)
        {
            return new VisaDeviceAddress(name);
        }
    }
}
