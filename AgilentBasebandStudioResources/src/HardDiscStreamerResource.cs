/*
 * Builds a hard disc streamer as a composite whose only child is a Mercury-source pair, taken
 * directly from the pair nested in its address. Unlike the faders, there is no fading channel
 * layer between the streamer and the pair.
 */
using System.Collections.Generic;

using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Defines the composition of resources that make up a hard disc streamer.
    /// </summary>
    public class HardDiscStreamerResource : CompositeResource
    {
        private MercurySourcePairResource _MercurySourcePair;

        public HardDiscStreamerResource(HardDiscStreamerAddress address)
            : base(address)
        {
            // Create children resources.
            _MercurySourcePair = new MercurySourcePairResource(address.MercurySourcePair);

            // Add all children to collection.
            Children.AddRange(_MercurySourcePair);
        }

        public new HardDiscStreamerAddress Address
        {
            // Hides the base property with the concrete address type the constructor takes.
            get { return (HardDiscStreamerAddress) base.Address; }
        }

        /// <summary>
        /// Gets the Mercury-source pair resource.
        /// </summary>
        public MercurySourcePairResource MercurySourcePair
        {
            get { return _MercurySourcePair; }
        }
    }
}
