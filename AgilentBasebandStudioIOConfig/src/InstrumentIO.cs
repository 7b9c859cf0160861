/*
 * Chooses a line-based I/O session for a VISA resource name by reading the name's first
 * colon-separated field. It also keeps one process-wide VISA default resource manager handle,
 * which is opened on first use and can be closed and reopened. GPIB names get a VISA-backed
 * session. TCPIP names get a plain socket session to the host taken from the name's third field.
 */
using System;
using Agilent.BasebandStudio.IOConfig.IP;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for InstrumentIO.
	/// </summary>
	public class InstrumentIO
	{
		/// <summary>
		/// -1 means no resource manager is open; any other value is the handle returned by
		/// OpenDefaultRM.
		/// </summary>
		private static int _VisaDefaultRM = -1;
		public InstrumentIO()
		{
		}


		public static uint GetVisaResourceManager()
		{
			// The handle is stored only after CheckStatus returns, so a failed open leaves the -1
			// marker and the next call tries again.
			if( _VisaDefaultRM == -1 )
			{
				UInt32 outRM;
				Int32 stat = VisaInterop.OpenDefaultRM(out outRM);
				VisaSession.CheckStatus(stat);

				_VisaDefaultRM = (Int32)outRM;
			}

			return (UInt32)_VisaDefaultRM;
		}

		public static InstrumentIOSession Create( string visaResourceName )
		{
			// Names that are neither GPIB nor TCPIP give null, so callers must check the result
			// before calling Connect.
			if( IsGpibInstrument(visaResourceName) == true )
			{
				return new GpibInstrumentIOSession(visaResourceName);
			}
			else if( IsTcpipInstrument(visaResourceName) == true )
			{
				string ip = GetTcpipString(visaResourceName);
				// The port is fixed, and the host is whatever GetTcpipString extracts.
				return new TcpInstrumentIOSession(ip, 5025);
			}
			else
			{
				return null;
			}
		}

		public static bool IsTcpipInstrument( string visaResourceName )
		{
			// The visaResourceName can have the TCPIP address specified as xxx.xxx.xxx.xxx
			// or as the device name, like TCPIP::repAddress::INSTR.

			string substr = "TCPIP";
			// Only the first field is searched, and the search is case-sensitive. For example,
			// "GPIB0::19::INSTR" splits into "GPIB0", "", "19", "", "INSTR", and only "GPIB0" is
			// checked.
			string[] strings = visaResourceName.Split(new char[]{':'});
			string firstField = strings[0];
			int found = firstField.IndexOf(substr);

			// If we couldn't find it, we will return false;
			return (found != -1);
		}

		public static string GetTcpipString( string visaResourceName )
		{
			// The visaResourceName can have the TCPIP address specified as xxx.xxx.xxx.xxx
			// or as the device name, like TCPIP::repAddress::INSTR.

			string[] strings = visaResourceName.Split(new char[]{':'});
			// A double colon yields an empty field, so "TCPIP0::host::INSTR" puts "host" at index
			// 2. The name needs at least two colons.
			return strings[2];
		}


		public static bool IsGpibInstrument( string visaResourceName )
		{
			string substr = "GPIB";
			string[] strings = visaResourceName.Split(new char[]{':'});
			string firstField = strings[0];
			int found = firstField.IndexOf(substr);

			// If we couldn't find it, we will return false;
			return (found != -1);
		}

		public static void CloseVisaResourceManager()
		{
			if( _VisaDefaultRM != -1 )
			{
				VisaInterop.Close((UInt32)_VisaDefaultRM);
				_VisaDefaultRM = -1;
			}
		}

		public static void RefreshListOfVisaInstruments()
		{
			// Closing before reopening makes the next GetVisaResourceManager open a fresh handle.
			CloseVisaResourceManager();
			GetVisaResourceManager();
		}
	}
}
