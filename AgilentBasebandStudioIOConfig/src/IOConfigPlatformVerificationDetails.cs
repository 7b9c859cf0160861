/*
 * Holds the outcome of a platform check, namely how many cards were detected and a register
 * write/readback status for each card, and turns that outcome into problem-and-recommendation
 * text. A verifier fills N5101ACount and the status table, after which callers read Passed or call
 * CreateErrorReport. Passed looks only at the count, so a card that fails its register test still
 * passes and its failure shows up only in the report. The static report helpers append to a
 * StringCollection the caller supplies and need no instance.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Agilent.BasebandStudio.Resources;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigPlatformVerificationDetails.
	/// </summary>
	public class IOConfigPlatformVerificationDetails
	{
		/// <summary>
		/// -1 marks "not yet set". HasRequiredN5101ACount treats it like zero, so an unset count
		/// reads as no cards detected.
		/// </summary>
		private int m_n5101ACount = -1;

		/// <summary>
		/// Keys are N5101AResource objects and values are IOConfigTestStatus.
		/// ReportFailedTestRegisterWriteReadbackAttempts casts both back, so storing any other
		/// types here breaks the report.
		/// </summary>
		private System.Collections.Hashtable	m_n5101ATestRegisterWriteReadbackStatusHashtable = new System.Collections.Hashtable();

		public IOConfigPlatformVerificationDetails()
		{
		}

		public bool Passed
		{
			get
			{
				return this.HasRequiredN5101ACount;
			}
		}

		public int N5101ACount
		{
			get
			{
				return this.m_n5101ACount;
			}

			set
			{
				this.m_n5101ACount = value;
			}
		}

		public Hashtable N5101ATestRegisterWriteReadbackStatusHashtable
		{
			get
			{
				return this.m_n5101ATestRegisterWriteReadbackStatusHashtable;
			}
		}

		public static void AddDetectedN5101ACountZeroReport ( StringCollection lineList )
		{
			lineList.Add( "Problem: The system cannot detect any N5101As." );

			AddDetectedN5101ACountIncorrectOrZeroRecommendations( lineList );
		}

		public static void AddDetectedN5101ACountIncorrectReport ( StringCollection lineList )
		{
			lineList.Add( "Problem: The system detected a number of N5101As you did not expect." );

			AddDetectedN5101ACountIncorrectOrZeroRecommendations( lineList );
		}

		/// <summary>
		/// Returns an empty collection when everything passed. A count problem is reported alone,
		/// even if register tests also failed; register failures are listed only once the count is
		/// above zero.
		/// </summary>
		public StringCollection CreateErrorReport ()
		{
			StringCollection rtnValue = new StringCollection();

			if ( !this.HasRequiredN5101ACount )
			{
				AddDetectedN5101ACountZeroReport( rtnValue );
				rtnValue.Add( String.Empty );
			}
			else if ( !this.AllN5101ATestRegisterWriteReadbackPassed )
			{
				this.ReportFailedTestRegisterWriteReadbackAttempts( this.N5101ATestRegisterWriteReadbackStatusHashtable, rtnValue );
			}

			return rtnValue;
		}

		private bool HasRequiredN5101ACount
		{
			get
			{
				return ( this.N5101ACount > 0 );
			}
		}

		/// <summary>
		/// True only when the count is above zero and every stored status is Passed. Untested
		/// counts as a failure, and an empty table with a positive count yields true.
		/// </summary>
		private bool AllN5101ATestRegisterWriteReadbackPassed
		{
			get
			{
				bool rtnValue = true;

				if ( this.HasRequiredN5101ACount )
				{
					foreach ( IOConfigTestStatus status in this.m_n5101ATestRegisterWriteReadbackStatusHashtable.Values )
					{
						rtnValue = rtnValue && ( status == IOConfigTestStatus.Passed );
					}
				}
				else
				{
					rtnValue = false;
				}

				return rtnValue;
			}
		}

		private static string Indention
		{
			get
			{
				return "   ";
			}
		}

		private static void AddDetectedN5101ACountIncorrectOrZeroRecommendations ( StringCollection lineList )
		{
			lineList.Add( "Recommendations:" );
			lineList.Add( Indention + "a. Exit this utility, power down your computer and ensure that all N5101As are securely inserted into a PCI slot." );
			lineList.Add( Indention + "b. If step a does not help, exit this utility, power down your computer and insert the N5101A's into a different PCI slot." );
			lineList.Add( Indention + "c. If steps a and b do not help, visit http://www.instrumentvendor.example/BasebandStudio/support/ for further assistance." );
		}

		/// <summary>
		/// Hashtable order is unspecified, so failing cards may be listed in any order. Each
		/// failure adds three lines, with no blank line between cards.
		/// </summary>
		private void ReportFailedTestRegisterWriteReadbackAttempts ( Hashtable statusHashtable, StringCollection errorReport )
		{
			IDictionaryEnumerator e = statusHashtable.GetEnumerator();

			while( e.MoveNext() == true )
			{
				if( (IOConfigTestStatus)e.Value != IOConfigTestStatus.Passed )
				{
					System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
					
					stringBuilder.Append( "Problem: " );
					stringBuilder.Append( "The system could not correctly readback value written to the test register of " );
					stringBuilder.Append( ((N5101AResource)e.Key).Description );

					errorReport.Add( stringBuilder.ToString() );
					errorReport.Add( Indention + "a. Ensure the system has a driver installed for this N5101A." );
					errorReport.Add( Indention + "b. visit http://www.instrumentvendor.example/basebandstudio/support/TroubleshootPlatformInstall.html for further assistance." );
				}
			}
		}
	}
}
