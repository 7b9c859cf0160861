/*
 * Chooses between simulated and real hardware and runs discovery once, during construction. Create
 * reads the saved settings file unless non-simulation is forced. If UseSimulation is true, it
 * builds a simulation executive backed by those settings; otherwise it builds a real one that
 * carries a VISA discovery timeout. Each subclass stores its inputs and then calls
 * InitializationCompleted, which uses the abstract factories to find N5101A cards and create a
 * VISA device explorer, and stores the resulting context. The platform verifier factory is not
 * used during discovery; callers create a verifier themselves.
 */
namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigExecutive.
	/// </summary>
	public abstract class IOConfigExecutive
	{
		private IOConfigContext _Context = null;

		public IOConfigExecutive()
		{
		}

		public IOConfigContext Context
		{
			get { return _Context; }
		}

		//----------------------
		// Factory methods
		//----------------------
		public static IOConfigExecutive Create(int visaDiscoveryTimeout_sec)
		{
			// This overload honours the saved settings file when one exists.
			return Create( visaDiscoveryTimeout_sec, false );
		}

		/// <summary>
		/// appConfig must not be null, because its UseSimulation flag is read directly.
		/// </summary>
		public static IOConfigExecutive Create(int visaDiscoveryTimeout_sec, IOConfigAppConfig appConfig)
		{
			IOConfigExecutive executive = null;
			if( appConfig.UseSimulation == true )
			{
				executive = new IOConfigExecutive_Simulation(appConfig);
			}
			else
			{
				executive = new IOConfigExecutive_NonSimulation(visaDiscoveryTimeout_sec);
			}

			return executive;
		}
		public static IOConfigExecutive Create(int visaDiscoveryTimeout_sec,
		                                       bool ignoreAppConfig_ForceNonSimulation) 
		{
			IOConfigExecutive executive = null;
			if( ignoreAppConfig_ForceNonSimulation )
			{
				executive = new IOConfigExecutive_NonSimulation(visaDiscoveryTimeout_sec);
			}
			else
			{
				IOConfigAppConfig appConfig = IOConfigAppConfig.GetAppConfig();
				if( appConfig != null )
				{
					executive = Create(visaDiscoveryTimeout_sec, appConfig);
				}
				else
				{
					// With no settings file, the executive runs against real hardware.
					executive = new IOConfigExecutive_NonSimulation(visaDiscoveryTimeout_sec);
				}
			}

			return executive;
		}

		/// <summary>
		/// Context stays null until this runs; each subclass calls it as the last step of its
		/// constructor.
		/// </summary>
		protected virtual void InitializationCompleted()
		{
			_Context = DiscoverContext();
		}

		//------------------
		// Main discovery
		//------------------
		private IOConfigContext DiscoverContext()
		{
			// Cards are discovered right away, but VISA devices are not: the snapshot stays null
			// until RediscoverVisaDevices is called.
			IOConfigN5101A[] n5101As = CreateN5101AExplorer().Discover();
			IOConfigVisaDeviceExplorer visaDeviceExplorer = CreateVisaDeviceExplorer();
			IOConfigVisaDevices visaDevices = null;

			IOConfigContext context = new IOConfigContext(n5101As, visaDevices, visaDeviceExplorer);
			return context;
		}

		//----------------------
		// Abstract factories
		//----------------------
		public abstract IOConfigPlatformVerifier CreatePlatformVerifier();
		public abstract IOConfigVisaDeviceExplorer CreateVisaDeviceExplorer();
		protected abstract IOConfigN5101AExplorer CreateN5101AExplorer();
	}




	class IOConfigExecutive_NonSimulation : IOConfigExecutive
	{
		/// <summary>
		/// Only the VISA device explorer uses this value; the simulation path has no timeout.
		/// </summary>
		private int _VisaSourceDiscoveryTimeout_sec = 0;

		//------------------
		// Constructor(s)
		//------------------
		public IOConfigExecutive_NonSimulation(int visaSourceDiscoveryTimeout_sec)
		{
			_VisaSourceDiscoveryTimeout_sec = visaSourceDiscoveryTimeout_sec;

			// This must come after the timeout is stored, because discovery calls
			// CreateVisaDeviceExplorer, which reads it. Calling it earlier would pass 0.
			InitializationCompleted();
		}


		//---------------
		// Factories
		//---------------
		public override IOConfigPlatformVerifier CreatePlatformVerifier()
		{
			return new IOConfigPlatformVerifier_NonSimulation();
		}

		public override IOConfigVisaDeviceExplorer CreateVisaDeviceExplorer()
		{
			return new IOConfigVisaDeviceExplorer_NonSimulation(_VisaSourceDiscoveryTimeout_sec);
		}

		protected override IOConfigN5101AExplorer CreateN5101AExplorer()
		{
			return new IOConfigN5101AExplorer_NonSimulation();
		}

		protected override void InitializationCompleted()
		{
			base.InitializationCompleted ();
		}
	}

	class IOConfigExecutive_Simulation : IOConfigExecutive
	{
		private IOConfigAppConfig _AppConfig = null;
		//------------------
		// Constructor(s)
		//------------------
		public IOConfigExecutive_Simulation(IOConfigAppConfig appConfig)
		{
			_AppConfig = appConfig;

			// Same order as the real executive: _AppConfig must be set before the factories hand
			// it to the simulated explorers.
			InitializationCompleted();
		}

		//---------------
		// Factories
		//---------------
		public override IOConfigPlatformVerifier CreatePlatformVerifier()
		{
			return new IOConfigPlatformVerifier_Simulation(_AppConfig);
		}

		public override IOConfigVisaDeviceExplorer CreateVisaDeviceExplorer()
		{
			return new IOConfigVisaDeviceExplorer_Simulation(_AppConfig);
		}

		protected override IOConfigN5101AExplorer CreateN5101AExplorer()
		{
			return new IOConfigN5101AExplorer_Simulation(_AppConfig);
		}

		protected override void InitializationCompleted()
		{
			base.InitializationCompleted();
		}
	}
}
