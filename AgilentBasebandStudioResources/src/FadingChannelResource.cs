/*
 * Represents one fading channel as a composite with a single child: the Mercury-source pair built
 * from the pair address nested inside the channel address. The channel holds no other fields, so
 * all access to the devices goes through that pair.
 */
using System.Collections.Generic;

using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Defines a resource that represents a fading channel.
    /// </summary>
    ///
    /// <remarks>
    /// A fading channel resource is composed of a Mercury-source pair resource.
    /// </remarks>
    public class FadingChannelResource : CompositeResource
    {
        private MercurySourcePairResource _MercurySourcePair;

        #region Constructors.

        public FadingChannelResource(FadingChannelAddress address)
            : base(address)
        {
            // Create children resources.
            _MercurySourcePair = new MercurySourcePairResource(address.MercurySourcePair);

            // Add all children to collection.
            Children.AddRange(_MercurySourcePair);
        }

        #endregion

        #region FadingChannelResource Members

        /// <summary>
        /// Gets the Mercury-source pair resource.
        /// </summary>
        public MercurySourcePairResource MercurySourcePair
        {
            get { return _MercurySourcePair; }
        }

        #endregion
    }
}
