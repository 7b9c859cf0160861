/*
 * Abstracts the registering of device addresses with discovery. The real variant forwards each
 * call to the static DiscoveryManager. The simulated variant ignores registration and reports
 * every address as unregistered.
 */
namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigAddressRegistrar.
	/// </summary>
	public abstract class IOConfigAddressRegistrar
	{
		public IOConfigAddressRegistrar()
		{
		}

		public abstract void Register( Address address );
		public abstract void Deregister( Address address );
		public abstract bool IsRegistered( Address address );
	}


	class IOConfigAddressRegistrar_NonSimulation : IOConfigAddressRegistrar
	{
		//================
		// constructors
		//================
		public IOConfigAddressRegistrar_NonSimulation()
		{
		}

		//=====================
		// public methods
		//=====================
		public override void Register( Address address )
		{
			DiscoveryManager.RegisterAddress(address);
		}

		public override void Deregister( Address address )
		{
			DiscoveryManager.DeregisterAddress(address);
		}

		public override bool IsRegistered( Address address )
		{
			return DiscoveryManager.IsRegistered(address);
		}
	}

	class IOConfigAddressRegistrar_Simulation : IOConfigAddressRegistrar
	{
		/// <summary>
		/// Stored at construction; the simulated methods below answer without reading it.
		/// </summary>
		private IOConfigAppConfig m_appConfig;
		//================
		// constructors
		//================
		public IOConfigAddressRegistrar_Simulation(IOConfigAppConfig appConfig)
		{
			m_appConfig = appConfig;
		}

		//=====================
		// public methods
		//=====================
		public override void Register( Address address )
		{
		}

		public override void Deregister( Address address )
		{
		}

		public override bool IsRegistered( Address address )
		{
			// Always false, even right after Register, because Register stores nothing.
			return false;
		}
	}
}
