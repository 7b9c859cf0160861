/*
 * Describes where the two devices of a Mercury-source pair are found: a general Address for the
 * Mercury simulator and a VisaDeviceAddress for the Messenger source. Both parts are passed to the
 * Address base as components and are also kept in fields for typed access. The string constructor
 * wraps the VISA resource name in a VisaDeviceAddress and then chains into the checked
 * constructor.
 */
using System;

using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Visa;

using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Defines a Mercury-source pair resource address.
    /// </summary>
    ///
    /// <remarks>
    /// A Mercury-source pair consists of a Mercury simulator and a Messenger
    /// role device.
    /// </remarks>
    [Serializable]
    public class MercurySourcePairAddress : Address
    {
        private Address _Mercury;
        private VisaDeviceAddress _MessengerSource;

        #region Constructors

        public MercurySourcePairAddress(Address mercury, String messengerSource)
            : this(mercury, new VisaDeviceAddress(messengerSource))
        {
        }

        public MercurySourcePairAddress(Address mercury, VisaDeviceAddress messengerSource)
            : base(mercury, messengerSource)
        {
            // Both parts are required; a null in either one stops construction with
            // ArgumentNullException naming the missing argument.
            if (mercury == null)
            {
                throw new ArgumentNullException("mercury");
            }

            if (messengerSource == null)
            {
                throw new ArgumentNullException("messengerSource");
            }

            _Mercury = mercury;
            _MessengerSource = messengerSource;
        }

        #endregion

        #region MercurySourcePairAddress Members

        public Address Mercury
        {
            get { return _Mercury; }
        }

        public VisaDeviceAddress MessengerSource
        {
            get { return _MessengerSource; }
        }

        #endregion
    }
}
