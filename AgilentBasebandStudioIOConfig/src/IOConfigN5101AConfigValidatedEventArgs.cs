/*
 * Carries a configuration and the result of its validation from IOConfigN5101AConfig.Validate
 * through the manager to the card's ConfigValidated event; each forwarding step builds a new
 * instance holding the same two values.
 */
using System;

namespace Agilent.BasebandStudio.IOConfig
{
	public class IOConfigN5101AConfigValidatedEventArgs : EventArgs
	{
        IOConfigN5101AConfig m_config;
        bool m_passed = false;
        
        #region Constructors

        public IOConfigN5101AConfigValidatedEventArgs( IOConfigN5101AConfig config, bool passed)
		{
            m_config = config;
            m_passed = passed;
		}

		#endregion

		#region Properties

        public IOConfigN5101AConfig Config { get { return m_config; } }
        public bool Passed { get { return m_passed; } }

		#endregion
	}
}
