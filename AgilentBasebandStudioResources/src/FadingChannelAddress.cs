/*
 * Describes a fading channel by the single MercurySourcePairAddress it wraps, passed to the
 * Address base as its only component. The string constructor builds that pair from a Mercury
 * address and a VISA resource name, so a channel can be described without constructing the pair by
 * hand.
 */
using System;

using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Represents the composition of resources that make up a fading channel.
    /// </summary>
    ///
    /// <remarks>
    /// A fading channel is composed of a Mercury-source pair.  The
    /// FadingChannelResource class captures the composition, and has an address that
    /// represents the composition.
    /// </remarks>
    [Serializable]
    public class FadingChannelAddress : Address
    {
        private MercurySourcePairAddress _MercurySourcePair;

        #region Constructors

        public FadingChannelAddress(Address mercury, String visaResourceName)
            : this(new MercurySourcePairAddress(mercury, visaResourceName))
        {
        }

        /// <summary>
        /// A null pair is rejected with ArgumentNullException. With the convenience overload, the
        /// pair's own constructor has already checked its Mercury and Messenger parts.
        /// </summary>
        public FadingChannelAddress(MercurySourcePairAddress mercurySourcePair)
            : base(mercurySourcePair)
        {
            // Verify that mercurySourcePair is not null.
            if (mercurySourcePair == null)
            {
                throw new ArgumentNullException("mercurySourcePair");
            }

            _MercurySourcePair = mercurySourcePair;
        }

        #endregion

        #region FadingChannelAddress Members

        public MercurySourcePairAddress MercurySourcePair
        {
            get { return _MercurySourcePair; }
        }

        #endregion
    }
}
