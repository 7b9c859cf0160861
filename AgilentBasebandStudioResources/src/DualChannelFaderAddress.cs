/*
 * Describes a two-channel fader as two FadingChannelAddress components, passed to the Address base
 * in channel order and kept in fields for typed access. The four-argument constructor builds the
 * whole tree from raw parts. Each Mercury address and VISA resource name becomes a
 * FadingChannelAddress, which wraps a MercurySourcePairAddress, which in turn wraps the name in a
 * VisaDeviceAddress.
 */
using System;

using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Represents the composition of resource addresses that make up a dual channel fading source.
    /// </summary>
    ///
    /// <remarks>
    /// A dual channel fader contains two independent fading channels.  Each
    /// fading channel consists of a Mercury simulator and a Messenger source.
    /// </remarks>
    [Serializable]
    public class DualChannelFaderAddress : Address
    {
        private FadingChannelAddress _Channel0;
        private FadingChannelAddress _Channel1;

        #region Constructors

        /// <summary>
        /// For example, (m0, name0, m1, name1) yields Channel0 holding pair(m0,
        /// VisaDeviceAddress(name0)) and Channel1 holding pair(m1, VisaDeviceAddress(name1)). A
        /// null Mercury address fails inside the inner pair constructor before this class checks
        /// anything.
        /// </summary>
        public DualChannelFaderAddress(Address mercury0, String visaResourceName0,
                Address mercury1, String visaResourceName1)
            : this(new FadingChannelAddress(mercury0, visaResourceName0),
                   new FadingChannelAddress(mercury1, visaResourceName1))
        {
        }

        public DualChannelFaderAddress(FadingChannelAddress channel0, FadingChannelAddress channel1)
            : base(channel0, channel1)
        {
            // Verify that the channels are not null.
            if (channel0 == null)
            {
                throw new ArgumentNullException("channel0");
            }

            if (channel1 == null)
            {
                throw new ArgumentNullException("channel1");
            }

            _Channel0 = channel0;
            _Channel1 = channel1;
        }

        #endregion

        #region DualChannelFaderAddress Members

        /// <summary>
        /// Gets the first fading channel.
        /// </summary>
        public FadingChannelAddress Channel0
        {
            get { return _Channel0; }
        }

        /// <summary>
        /// Gets the second fading channel.
        /// </summary>
        public FadingChannelAddress Channel1
        {
            get { return _Channel1; }
        }

        #endregion
    }
}
