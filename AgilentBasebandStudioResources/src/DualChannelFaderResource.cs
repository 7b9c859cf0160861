/*
 * Builds the resource tree for a two-channel fader from its address: one FadingChannelResource per
 * channel address, both registered as children of this composite. Construction cascades, because
 * each channel builds its own Mercury-source pair, so creating this object creates the whole
 * subtree at once.
 */
using System.Collections.Generic;

using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Defines the composition of resources that make up a dual channel fader.
    /// </summary>
    ///
    /// <remarks>
    /// The Agilent N5106A has two independent fading channels.  Each channel
    /// contains its own N5101A PXB mainframe, Messenger fading source, and
    /// Mercury fading simulator.  This is therefore the full composition of
    /// resouces of the N5106A.
    /// </remarks>
    public class DualChannelFaderResource : CompositeResource
    {
        private FadingChannelResource _Channel0;
        private FadingChannelResource _Channel1;

        public DualChannelFaderResource(DualChannelFaderAddress address)
            : base(address)
        {
            // Create children fading channels.
            _Channel0 = new FadingChannelResource(address.Channel0);
            _Channel1 = new FadingChannelResource(address.Channel1);

            // Add all children to collection.
            Children.AddRange(_Channel0, _Channel1);
        }

        public new DualChannelFaderAddress Address
        {
            // Hides the base property with the concrete address type the constructor takes.
            get { return (DualChannelFaderAddress) base.Address; }
        }

        /// <summary>
        /// Gets the resource of the first fading channel.
        /// </summary>
        public FadingChannelResource Channel0
        {
            get { return _Channel0; }
        }

        /// <summary>
        /// Gets the resource of the second fading channel.
        /// </summary>
        public FadingChannelResource Channel1
        {
            get { return _Channel1; }
        }
    }
}
