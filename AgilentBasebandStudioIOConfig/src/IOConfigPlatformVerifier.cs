/*
 * Runs the platform check in two modes behind one abstract Verify. The hardware mode discovers the
 * cards, records their count, then opens each card, writes its test register, reads it back and
 * stores Passed or Failed for that card. The simulation mode only counts the cards that the app
 * configuration marks as recognized and runs no register test.
 */
using System;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigPlatformVerifier.
	/// </summary>
	public abstract class IOConfigPlatformVerifier
	{
		public abstract IOConfigPlatformVerificationDetails Verify();
	}

	internal class IOConfigPlatformVerifier_NonSimulation : IOConfigPlatformVerifier
	{
		public IOConfigPlatformVerifier_NonSimulation():base()
		{
		}

		public override IOConfigPlatformVerificationDetails Verify()
		{
			IOConfigPlatformVerificationDetails rtnValue = new IOConfigPlatformVerificationDetails();

			N5101AResourceList resourceList = N5101AExplorer.Discover();

			rtnValue.N5101ACount = resourceList.Count;
			
			IOConfigTestStatus testRegisterWriteReadbackStatus;
			
			foreach( N5101AResource resource in resourceList )
			{
				testRegisterWriteReadbackStatus = VerifyTestRegisterWriteReadback( resource );

				rtnValue.N5101ATestRegisterWriteReadbackStatusHashtable.Add( resource, testRegisterWriteReadbackStatus );
			}

			return rtnValue;
		}

		/// <summary>
		/// Returns Passed only when the value read back equals the value written. Any exception,
		/// including one from Acquire or CreateSession, becomes Failed, so Untested is never
		/// returned. The finally block closes the session if one was opened and always releases the
		/// resource.
		/// </summary>
		private IOConfigTestStatus VerifyTestRegisterWriteReadback ( N5101AResource resource )
		{
			N5101ASession session = null;
			IOConfigTestStatus rtnValue = IOConfigTestStatus.Untested;

			try
			{
				resource.Acquire( TimeSpan.Zero );

				session = resource.CreateSession();
				session.TestRegister = 0xA5A55A5A;

				if ( session.TestRegister == 0xA5A55A5A )
				{
					rtnValue = IOConfigTestStatus.Passed;
				}
				else
				{
					rtnValue = IOConfigTestStatus.Failed;
				}
			}
			catch
			{
				rtnValue = IOConfigTestStatus.Failed;
			}
			finally
			{
				if ( session != null )
				{
					session.Close();
				}

				resource.Release();
			}

			return rtnValue;
		}
	}

	internal class IOConfigPlatformVerifier_Simulation : IOConfigPlatformVerifier
	{
		private IOConfigAppConfig _AppConfig = null;

		public IOConfigPlatformVerifier_Simulation( IOConfigAppConfig appConfig )
		{
			_AppConfig = appConfig;
		}

		/// <summary>
		/// Leaves the status table empty, so CreateErrorReport can only report a count problem.
		/// Example: both flags true gives a count of 2 and Passed is true; both false gives 0 and
		/// Passed is false.
		/// </summary>
		public override IOConfigPlatformVerificationDetails Verify()
		{
			IOConfigPlatformVerificationDetails rtnValue = new IOConfigPlatformVerificationDetails();

			int n5101ACount = 0;

			if( _AppConfig.N5101A_1_IsRecognizedByWindows == true )
			{
				n5101ACount += 1;
			}

			if( _AppConfig.N5101A_2_IsRecognizedByWindows == true )
			{
				n5101ACount += 1;
			}

			rtnValue.N5101ACount = n5101ACount;

			return rtnValue;
		}
	}
}
