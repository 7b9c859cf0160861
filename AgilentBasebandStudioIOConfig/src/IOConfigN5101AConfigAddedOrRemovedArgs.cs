/*
 * Carries the configuration that was added to or removed from a card's list, for the added and
 * removed events raised by the manager and by the card.
 */
using System;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// To pass into IOConfigN5101AConfigAddedOrRemovedEventHandler
    /// </summary>
	public class IOConfigN5101AConfigAddedOrRemovedArgs : EventArgs
	{
        IOConfigN5101AConfig m_config;

        #region Constructors

        public IOConfigN5101AConfigAddedOrRemovedArgs( IOConfigN5101AConfig config)
		{
            m_config = config;
		}

		#endregion

		#region Properties

        public IOConfigN5101AConfig Config { get { return m_config; } }

		#endregion
	}
}
