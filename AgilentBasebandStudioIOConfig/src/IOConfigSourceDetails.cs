/*
 * Carries the identity of one signal source: address, manufacturer, model, serial number, firmware
 * and options. The options are kept both as an array and as one comma-separated string. Every text
 * field starts as "Unavailable" and is replaced by whichever constructor is used. The constructors
 * and the OptionList setter keep the array and the string in step, but the Options setter changes
 * only the string. The two Is/Has properties answer whether the model and the options suit the
 * card.
 */
using System;
using Agilent.BasebandStudio.IOConfig.IP;
using Agilent.BasebandStudio.Resources;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Defines details about a ESG or PSG RF source.
	/// </summary>
	public class IOConfigSourceDetails
	{
		private string _VisaResourceName = "Unavailable";
		private string _Manufacturer = "Unavailable";
		private string _ModelNumber = "Unavailable";
		private string _SerialNumber = "Unavailable";
		private string _FirmwareRevision = "Unavailable";
		private string _Options = "Unavailable";
		private string[] _OptionList = new string[0];
		
		public IOConfigSourceDetails()
		{
		}
		
		/// <summary>
		/// A null optionList leaves Options at "Unavailable" and _OptionList null.
		/// </summary>
		public IOConfigSourceDetails( string visaResourceName, string manufacturer, string modelNumber, string serialNumber, string firmwareRevision, string[] optionList )
		{
			_VisaResourceName = visaResourceName;
			_Manufacturer = manufacturer;
			_ModelNumber = modelNumber;
			_SerialNumber = serialNumber;
			_FirmwareRevision = firmwareRevision;
			_OptionList = optionList;

			if ( !( _OptionList == null ) )
			{
				_Options = this.Convert( _OptionList );
			}
		}

		public IOConfigSourceDetails( string visaResourceName, string manufacturer, string modelNumber, string serialNumber, string firmwareRevision, string options )
		{
			_VisaResourceName = visaResourceName;
			_Manufacturer = manufacturer;
			_ModelNumber = modelNumber;
			_SerialNumber = serialNumber;
			_FirmwareRevision = firmwareRevision;
			_Options = options;
			
			// Split cuts only at commas and keeps spaces, so "A, B" gives "A" and " B".
			this._OptionList = options.Split( new Char[]{ ',' } );

		}

		public IOConfigSourceDetails ( ClarifiedVisaDeviceResource resource )
		{
			_VisaResourceName = resource.Address.VisaResourceName;
			_Manufacturer = resource.Manufacturer;
			_ModelNumber = resource.ModelNumber;
			_SerialNumber = resource.SerialNumber;
			_FirmwareRevision = resource.FirmwareRevision;
			_OptionList = resource.Options;

			if ( !( resource.Options == null ) )
			{
				_Options = this.Convert( resource.Options );
			}
		}

		public string VisaResourceName
		{
			get
			{
				return _VisaResourceName;
			}

			set
			{
				_VisaResourceName = value;
			}
		}

		/// <summary>
		/// Manufacturer of the ESG or PSG RF source.
		/// </summary>
		public string Manufacturer 
		{
			get
			{
				return _Manufacturer;
			}

			set
			{
				_Manufacturer = value;
			}
		}
		
		/// <summary>
		/// Model number of the ESG or PSG RF source.
		/// </summary>
		public string ModelNumber 
		{
			get
			{
				return _ModelNumber;
			}

			set
			{
				_ModelNumber = value;
			}
		}
		
		/// <summary>
		/// Serial number of the ESG or PSG RF source.
		/// </summary>
		public string SerialNumber
		{
			get
			{
				return _SerialNumber;
			}

			set
			{
				_SerialNumber = value;
			}
		}

		/// <summary>
		/// Firmware version of the ESG or PSG RF source.
		/// </summary>
		public string FirmwareRevision
		{
			set
			{
				_FirmwareRevision = value;
			}
		
			get
			{
				return _FirmwareRevision;
			}
		}

		public string[] OptionList
		{
			get
			{
				return _OptionList;
			}

			// The array is set first because Convert reads _OptionList rather than its argument.
			set
			{
				_OptionList = value;
				_Options = this.Convert( value );
			}
		}

		/// <summary>
		/// The CSV string of enabled options on the ESG or PSG RF source.
		/// </summary>
		public string Options
		{
			set
			{
				_Options = value;
			}
		
			get
			{
				return _Options;
			}
		}

		/// <summary>
		/// Exact, case-sensitive comparison with two model strings; a suffix or a different case
		/// gives false.
		/// </summary>
		public bool IsN5101ACompatibleModel
		{
			get
			{
				return ( this.ModelNumber == "E4438C" || this.ModelNumber == "E8269C" );
			}
		}

		/// <summary>
		/// True as soon as any entry exactly equals one of the two option codes. An empty or
		/// missing list gives false.
		/// </summary>
		public bool HasN5101ARequiredOption
		{
			get
			{
				bool rtnValue = false;

				foreach( string option in ( this._OptionList == null ? new string[0] : this._OptionList ) )
				{
					if( option == "001" || option == "002" )
					{
						rtnValue = true;

						break;
					}
				}

				return rtnValue;
			}
		}

		/// <summary>
		/// Joins the entries with ", ", so {"A","B"} gives "A, B". It reads _OptionList, which
		/// every caller sets to the same array just before calling.
		/// </summary>
		private string Convert ( string[] optionList )
		{
			SeparatedElementStringListBuilder builder = new SeparatedElementStringListBuilder( ", " );

			return builder.Convert( this._OptionList );
		}
	}
}
