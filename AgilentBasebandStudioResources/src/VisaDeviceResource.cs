/*
 * An instrument reached through VISA, known only by its address until it is clarified.
 */
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Visa
{
    public class VisaDeviceResource : AtomicResource
    {
        public VisaDeviceResource(VisaDeviceAddress address)
            : base(address)
        {
        }

        public new VisaDeviceAddress Address
        {
            get { return (VisaDeviceAddress) base.Address; }
        }
    }
}
