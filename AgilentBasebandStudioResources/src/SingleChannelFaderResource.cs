/*
 * Builds the resource tree for a fader with one fading channel, holding a single
 * FadingChannelResource child made from the address's Channel0. It has the same shape as the dual
 * channel fader minus the second channel, so only Channel0 exists here.
 */
using System.Collections.Generic;

using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Defines the composition of resources that make up a single channel fader.
    /// </summary>
    ///
    /// <remarks>
    /// Since the Agilent N5106A has two independent fading channels, only one
    /// fading channel is present in the single channel fader.  Each channel
    /// contains its own N5101A PXB mainframe, Messenger fading source, and
    /// Mercury fading simulator.
    /// </remarks>
    public class SingleChannelFaderResource : CompositeResource
    {
        private FadingChannelResource _Channel0;

        public SingleChannelFaderResource(SingleChannelFaderAddress address)
            : base(address)
        {
            // Create children fading channels.
            _Channel0 = new FadingChannelResource(address.Channel0);

            // Add all children to collection.
            Children.AddRange(_Channel0);
        }

        public new SingleChannelFaderAddress Address
        {
            get { return (SingleChannelFaderAddress) base.Address; }
        }

        /// <summary>
        /// Gets the resource of the fading channel.
        /// </summary>
        public FadingChannelResource Channel0
        {
            get { return _Channel0; }
        }
    }
}
