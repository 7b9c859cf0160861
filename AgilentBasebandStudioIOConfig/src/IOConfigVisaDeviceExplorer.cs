/*
 * Finds VISA devices in two modes behind one abstract DiscoverVisaDevices. The hardware mode
 * refreshes the VISA instrument list, runs a discovery bounded by the configured timeout, then
 * tries to identify the GPIB and TCP/IP devices still unclarified, and wraps the result. The
 * simulation mode builds its device set from the app configuration.
 */
using System;
using Agilent.BasebandStudio.IOConfig.IP;
using Agilent.BasebandStudio.Resources;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigVisaDeviceExplorer.
	/// </summary>
	public abstract class IOConfigVisaDeviceExplorer
	{
		public abstract IOConfigVisaDevices DiscoverVisaDevices();
	}

	internal class IOConfigVisaDeviceExplorer_NonSimulation : IOConfigVisaDeviceExplorer
	{
		/// <summary>
		/// Timeout in whole seconds; 0 gives a zero discovery timeout.
		/// </summary>
		private int _Timeout_sec = 0;
		
		public IOConfigVisaDeviceExplorer_NonSimulation( int timeout_sec ) : base()
		{
			_Timeout_sec = timeout_sec;
		}

		public override IOConfigVisaDevices DiscoverVisaDevices()
		{
			IOConfigVisaSources rtnValue = null;

			try
			{
				InstrumentIO.RefreshListOfVisaInstruments();

				TimeSpan discoverAndClarifyTimeout = TimeSpan.FromSeconds( this._Timeout_sec );
						
				rtnValue = IOConfigVisaSourceExplorer.Discover( discoverAndClarifyTimeout );

				ResourceList unclarifiedResourceList = new ResourceList();

				// The loop below runs over this copy, so it does not depend on any change Clarify
				// makes to UnclarifiedVisaDevices.
				foreach ( VisaDeviceResource unclarifiedSource in rtnValue.UnclarifiedVisaDevices )
				{
					unclarifiedResourceList.Add( unclarifiedSource );
				}

				string visaResourceName;
				VisaDeviceResource visaDeviceResource;
				ClarifiedVisaDeviceResource clarifiedVisaDeviceResource;
				
				foreach( VisaDeviceResource unclarifiedResource in unclarifiedResourceList )
				{
					visaDeviceResource = unclarifiedResource;
					visaResourceName = visaDeviceResource.Address.VisaResourceName;

					//if the device is not a GPIB or TCP/IP instrument, no need to clarify
					if( InstrumentIO.IsGpibInstrument ( visaResourceName ) || InstrumentIO.IsTcpipInstrument ( visaResourceName ) )
					{
						// Each clarification gets its own 5-second limit, so the loop can add up
						// to 5 seconds per device on top of discovery. The out result of Clarify
						// is not used.
						TimeSpan clarifyTimeout = TimeSpan.FromSeconds( 5 );
						rtnValue.Clarify( visaDeviceResource, clarifyTimeout , out clarifiedVisaDeviceResource );
					}
				}
			}
			catch
			{
				// Any exception discards partial results, and callers receive an empty device set
				// instead of an error.
				rtnValue = new IOConfigVisaSources();
			}

			return new IOConfigVisaDevices_NonSimulation( rtnValue );
		}
	}

	internal class IOConfigVisaDeviceExplorer_Simulation : IOConfigVisaDeviceExplorer
	{
		private IOConfigAppConfig _AppConfig;

		public IOConfigVisaDeviceExplorer_Simulation( IOConfigAppConfig appConfig ) : base()
		{
			this._AppConfig = appConfig;
		}

		public override IOConfigVisaDevices DiscoverVisaDevices()
		{
			return new IOConfigVisaDevices_Simulation( this._AppConfig );
		}
	}
}
