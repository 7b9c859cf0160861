/*
 * Pairs a Mercury resource with a Messenger source as the two children of one composite, built
 * from a MercurySourcePairAddress. The two children are obtained differently. The Mercury resource
 * comes from N5101AExplorer.Find using the pair's Mercury address, while the Messenger source is
 * constructed fresh from its VISA device address. Both the fading channel and the hard disc
 * streamer reach their devices through this class.
 */
using System.Collections.Generic;

using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;

using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Defines a resource that represents a Mercury-source pair.
    /// </summary>
    ///
    /// <remarks>
    /// A Mercury-source pair consists of a Mercury and a Messenger source.
    /// The Mercury resource is looked up through the N5101A explorer, and
    /// the Messenger source is addressed through VISA.
    /// </remarks>
    public class MercurySourcePairResource : CompositeResource
    {
        private N5101AResource _Mercury;
        private VisaDeviceResource _MessengerSource;

        #region Constructors.

        public MercurySourcePairResource(MercurySourcePairAddress address)
            : base(address)
        {
            // Create children resources.
            _Mercury = N5101AExplorer.Find(address.Mercury);
            _MessengerSource = new VisaDeviceResource(address.MessengerSource);

            // Add all children to collection.
            Children.AddRange(_Mercury, _MessengerSource);
        }

        #endregion

        #region MercurySourcePairResource Members

        public new MercurySourcePairAddress Address
        {
            get { return (MercurySourcePairAddress) base.Address; }
        }

        /// <summary>
        /// Gets the Mercury resource.
        /// </summary>
        public N5101AResource Mercury
        {
            get { return _Mercury; }
        }

        /// <summary>
        /// Gets the Messenger resource.
        /// </summary>
        public VisaDeviceResource MessengerSource
        {
            get { return _MessengerSource; }
        }

        #endregion
    }
}
