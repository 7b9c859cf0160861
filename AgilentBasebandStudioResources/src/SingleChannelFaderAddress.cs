/*
 * Describes a single channel fader as one FadingChannelAddress component, kept in a field for
 * typed access and handed to the Address base. The two-argument constructor goes through
 * FadingChannelAddress and MercurySourcePairAddress, so a Mercury address and a VISA resource name
 * are all it needs.
 */
using System;

using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Represents the composition of resource addresses that make up a single channel fading source.
    /// </summary>
    ///
    /// <remarks>
    /// A single channel fader contains one independent fading channel.  The
    /// fading channel consists of a Mercury simulator and a Messenger source.
    /// </remarks>
    [Serializable]
    public class SingleChannelFaderAddress : Address
    {
        private FadingChannelAddress _Channel0;

        #region Constructors

        public SingleChannelFaderAddress(Address mercury, String visaResourceName)
            : this(new FadingChannelAddress(mercury, visaResourceName))
        {
        }

        /// <summary>
        /// Takes an already built channel; null is rejected with ArgumentNullException, so Channel0
        /// is never null on a constructed object.
        /// </summary>
        public SingleChannelFaderAddress(FadingChannelAddress channel0)
            : base(channel0)
        {
            // Verify that channel0 is not null.
            if (channel0 == null)
            {
                throw new ArgumentNullException("channel0");
            }

            _Channel0 = channel0;
        }

        #endregion

        #region SingleChannelFaderAddress Members

        /// <summary>
        /// Gets the first fading channel.
        /// </summary>
        public FadingChannelAddress Channel0
        {
            get { return _Channel0; }
        }
        #endregion
    }
}
