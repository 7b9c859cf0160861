/*
 * Describes a hard disc streamer by the MercurySourcePairAddress it wraps, registered as the
 * single component of the Address base. Unlike the fader addresses there is no channel layer: the
 * streamer address holds the pair directly, matching how HardDiscStreamerResource builds its
 * child.
 */
using System;

using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    /// <summary>
    /// Represents the composition of resources that make up a hard disc streamer.
    /// </summary>
    ///
    /// <remarks>
    /// A hard disc streamer is composed of a Mercury-source pair.
    /// </remarks>
    [Serializable]
    public class HardDiscStreamerAddress : Address
    {
        private MercurySourcePairAddress _MercurySourcePair;

        #region Constructors

        public HardDiscStreamerAddress(Address mercury, String visaResourceName)
            : this(new MercurySourcePairAddress(mercury, visaResourceName))
        {
        }

        /// <summary>
        /// A null pair stops construction with ArgumentNullException, so MercurySourcePair is never
        /// null on a constructed object.
        /// </summary>
        public HardDiscStreamerAddress(MercurySourcePairAddress mercurySourcePair)
            : base(mercurySourcePair)
        {
            // Verify that mercury is not null.
            if (mercurySourcePair == null)
            {
                throw new ArgumentNullException("mercury");
            }

            _MercurySourcePair = mercurySourcePair;
        }

        #endregion

        #region HardDiscStreamerAddress Members

        public MercurySourcePairAddress MercurySourcePair
        {
            get { return _MercurySourcePair; }
        }

        #endregion
    }
}
