/*
 * Holds the simulation settings: whether simulation is on, two simulated N5101A cards and four
 * simulated instruments. It persists them as XML with XmlSerializer, in a file named by _Filename
 * relative to the current directory. GetAppConfig loads that file if it exists and otherwise
 * returns null; Save writes the current values over it. Simulated explorers query the object by
 * id: instrument ids map to a VISA name, an on/off state and source details, and card ids map to a
 * PCI location. Only properties with both a getter and a setter round-trip through the file; the
 * read-only ones always come from the field initializers.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigAppConfig.
	/// </summary>
	public class IOConfigAppConfig
	{
		//--------------
		// constants
		//--------------
		public static readonly string _Filename = "IOConfigAppConfig_v3.xml";

		/// <summary>
		/// The default bar codes also serve as the default card names.
		/// </summary>
		private const string _N5101A_1_BarCodeDefault = "N5101A010101";
		private const string _N5101A_2_BarCodeDefault = "N5101A020202";

		/// <summary>
		/// Both cards share this bus number, so only their slot and device numbers tell them apart.
		/// </summary>
		private const int _N5101A_PciBusNumber = 99;


		//-------------------------
		// main config attributes
		//-------------------------
		private bool _UseSimulation = false;



		//------------------------------------------
		// N5101A-1 connection info and attributes
		//------------------------------------------
		private int _N5101A_1_PciBusNumber = _N5101A_PciBusNumber;
		/// <summary>
		/// Exposed through a getter only, so this value is never written to the file or read back
		/// from it.
		/// </summary>
		private int _N5101A_1_PciSlotNumber = 1;
		private int _N5101A_1_PciDeviceNumber = 101;

		private string _N5101A_1_BarCode = _N5101A_1_BarCodeDefault;
		private string _N5101A_1_Name = _N5101A_1_BarCodeDefault;
		private bool _N5101A_1_HasGoodLvdsA = true;
		private bool _N5101A_1_IsRecognizedByWindows = true;



		//------------------------------------------
		// N5101A-2 connection info and attributes
		//------------------------------------------
		private int _N5101A_2_PciBusNumber = _N5101A_PciBusNumber;
		private int _N5101A_2_PciSlotNumber = 2;
		private int _N5101A_2_PciDeviceNumber = 102;

		private string _N5101A_2_BarCode = _N5101A_2_BarCodeDefault;
		private string _N5101A_2_Name = _N5101A_2_BarCodeDefault;
		private bool _N5101A_2_HasGoodLvdsA = true;
		private bool _N5101A_2_IsRecognizedByWindows = true;


		//----------------------------------
		// Instrument #1 settings
		//----------------------------------
		private string _Instrument_1_VisaResourceName = "TCPIP0::SimulatedInstrument1:INST";
		/// <summary>
		/// The four instruments' default types cover all three types that GenerateModelNumber maps,
		/// and instrument 2 starts with HasGoodLvds false.
		/// </summary>
		private SimulatedInstrumentType _Instrument_1_InstrumentType = SimulatedInstrumentType.RequiredModelYes_RequiredOptionsYes;
		/// <summary>
		/// Serial numbers have getters only, so every instrument keeps these initial values
		/// whatever the file holds.
		/// </summary>
		private string _Instrument_1_SerialNumber = "US70000001";
		private bool _Instrument_1_IsOn = true;
		private bool _Instrument_1_HasGoodLvds = true;

		//----------------------------------
		// Instrument #2 settings
		//----------------------------------
		private string _Instrument_2_VisaResourceName = "TCPIP0::SimulatedInstrument2:INST";
		private SimulatedInstrumentType _Instrument_2_InstrumentType = SimulatedInstrumentType.RequiredModelYes_RequiredOptionsYes;
		private string _Instrument_2_SerialNumber = "US70000002";
		private bool _Instrument_2_IsOn = true;
		private bool _Instrument_2_HasGoodLvds = false;

		//----------------------------------
		// Instrument #3 settings
		//----------------------------------
		private string _Instrument_3_VisaResourceName = "TCPIP0::SimulatedInstrument3:INST";
		private SimulatedInstrumentType _Instrument_3_InstrumentType = SimulatedInstrumentType.RequiredModelYes_RequiredOptionsNo;
		private string _Instrument_3_SerialNumber = "US70000003";
		private bool _Instrument_3_IsOn = true;
		private bool _Instrument_3_HasGoodLvds = true;

		//----------------------------------
		// Instrument #4 settings
		//----------------------------------
		private string _Instrument_4_VisaResourceName = "TCPIP0::SimulatedInstrument4:INST";
		private SimulatedInstrumentType _Instrument_4_InstrumentType = SimulatedInstrumentType.RequiredModelNo_RequiredOptionsNo;
		private string _Instrument_4_SerialNumber = "US70000004";
		private bool _Instrument_4_IsOn = true;
		private bool _Instrument_4_HasGoodLvds = true;

		/// <summary>
		/// None by default, so no instrument is linked to either card until the file or a caller
		/// sets one.
		/// </summary>
		private SimulatedInstrumentId _N5101A_1_ConnectedInstrument = SimulatedInstrumentId.None;
		private SimulatedInstrumentId _N5101A_2_ConnectedInstrument = SimulatedInstrumentId.None;




		public IOConfigAppConfig()
		{
		}


		#region Public properties

		/// <summary>
		/// IOConfigExecutive.Create reads this flag to choose simulated or real hardware.
		/// </summary>
		public bool UseSimulation
		{
			set { _UseSimulation = value; }
			get { return _UseSimulation; }
		}



		public int N5101A_1_PciBusNumber
		{
			get { return _N5101A_1_PciBusNumber; }
		}

		public int N5101A_1_PciSlotNumber
		{
			get { return _N5101A_1_PciSlotNumber; }
		}

		public int N5101A_1_PciDeviceNumber 
		{
			get { return _N5101A_1_PciDeviceNumber; }
		}

		public string N5101A_1_BarCode
		{
			get { return _N5101A_1_BarCode; }
			set { _N5101A_1_BarCode = value; }
		}

		public string N5101A_1_Name
		{
			get { return _N5101A_1_Name; }
			set { _N5101A_1_Name = value; }
		}

		public bool N5101A_1_HasGoodLvdsA
		{
			get { return _N5101A_1_HasGoodLvdsA; }
			set { _N5101A_1_HasGoodLvdsA = value; }
		}

		public bool N5101A_1_IsRecognizedByWindows
		{
			get { return _N5101A_1_IsRecognizedByWindows; }
			set { _N5101A_1_IsRecognizedByWindows = value; }
		}


		public int N5101A_2_PciBusNumber
		{
			get { return _N5101A_2_PciBusNumber; }
		}

		public int N5101A_2_PciSlotNumber
		{
			get { return _N5101A_2_PciSlotNumber; }
		}

		public int N5101A_2_PciDeviceNumber 
		{
			get { return _N5101A_2_PciDeviceNumber; }
		}

		public string N5101A_2_BarCode
		{
			get { return _N5101A_2_BarCode; }
			set { _N5101A_2_BarCode = value; }
		}

		public string N5101A_2_Name
		{
			get { return _N5101A_2_Name; }
			set { _N5101A_2_Name = value; }
		}

		public bool N5101A_2_HasGoodLvdsA
		{
			get { return _N5101A_2_HasGoodLvdsA; }
			set { _N5101A_2_HasGoodLvdsA = value; }
		}

		public bool N5101A_2_IsRecognizedByWindows
		{
			get { return _N5101A_2_IsRecognizedByWindows; }
			set { _N5101A_2_IsRecognizedByWindows = value; }
		}


		public string Instrument_1_VisaResourceName
		{
			get { return _Instrument_1_VisaResourceName; }
			set { _Instrument_1_VisaResourceName = value; }
		}

		public SimulatedInstrumentType Instrument_1_InstrumentType
		{
			get { return _Instrument_1_InstrumentType; }
			set { _Instrument_1_InstrumentType = value; }
		}

		public string Instrument_1_SerialNumber
		{
			get { return _Instrument_1_SerialNumber; }
		}

		public bool Instrument_1_IsOn
		{
			get { return _Instrument_1_IsOn; }
			set { _Instrument_1_IsOn = value; }
		}

		public bool Instrument_1_HasGoodLvds
		{
			get { return _Instrument_1_HasGoodLvds; }
			set { _Instrument_1_HasGoodLvds = value; }
		}


		public string Instrument_2_VisaResourceName
		{
			get { return _Instrument_2_VisaResourceName; }
			set { _Instrument_2_VisaResourceName = value; }
		}

		public SimulatedInstrumentType Instrument_2_InstrumentType
		{
			get { return _Instrument_2_InstrumentType; }
			set { _Instrument_2_InstrumentType = value; }
		}

		public string Instrument_2_SerialNumber
		{
			get { return _Instrument_2_SerialNumber; }
		}

		public bool Instrument_2_IsOn
		{
			get { return _Instrument_2_IsOn; }
			set { _Instrument_2_IsOn = value; }
		}

		public bool Instrument_2_HasGoodLvds
		{
			get { return _Instrument_2_HasGoodLvds; }
			set { _Instrument_2_HasGoodLvds = value; }
		}


		public string Instrument_3_VisaResourceName
		{
			get { return _Instrument_3_VisaResourceName; }
			set { _Instrument_3_VisaResourceName = value; }
		}

		public SimulatedInstrumentType Instrument_3_InstrumentType
		{
			get { return _Instrument_3_InstrumentType; }
			set { _Instrument_3_InstrumentType = value; }
		}

		public string Instrument_3_SerialNumber
		{
			get { return _Instrument_3_SerialNumber; }
		}

		public bool Instrument_3_IsOn
		{
			get { return _Instrument_3_IsOn; }
			set { _Instrument_3_IsOn = value; }
		}

		public bool Instrument_3_HasGoodLvds
		{
			get { return _Instrument_3_HasGoodLvds; }
			set { _Instrument_3_HasGoodLvds = value; }
		}


		public string Instrument_4_VisaResourceName
		{
			get { return _Instrument_4_VisaResourceName; }
			set { _Instrument_4_VisaResourceName = value; }
		}

		public SimulatedInstrumentType Instrument_4_InstrumentType
		{
			get { return _Instrument_4_InstrumentType; }
			set { _Instrument_4_InstrumentType = value; }
		}

		public string Instrument_4_SerialNumber
		{
			get { return _Instrument_4_SerialNumber; }
		}

		public bool Instrument_4_IsOn
		{
			get { return _Instrument_4_IsOn; }
			set { _Instrument_4_IsOn = value; }
		}

		public bool Instrument_4_HasGoodLvds
		{
			get { return _Instrument_4_HasGoodLvds; }
			set { _Instrument_4_HasGoodLvds = value; }
		}

		public SimulatedInstrumentId N5101A_1_ConnectedInstrument
		{
			get { return _N5101A_1_ConnectedInstrument; }
			set { _N5101A_1_ConnectedInstrument = value; }
		}

		public SimulatedInstrumentId N5101A_2_ConnectedInstrument
		{
			get { return _N5101A_2_ConnectedInstrument; }
			set { _N5101A_2_ConnectedInstrument = value; }
		}

		#endregion

		//----------------------
		// public methods
		//----------------------
		#region Public methods

		public void Save()
		{
			FileStream stream = null;
			try
			{
				// FileMode.Create overwrites any existing file. The finally block closes the
				// stream even when serialization throws, and the exception still propagates.
				stream = new FileStream(IOConfigAppConfig._Filename, FileMode.Create, FileAccess.Write);
				XmlSerializer serializer = new XmlSerializer(typeof(IOConfigAppConfig));
				serializer.Serialize(stream, this);
			}
			finally
			{
				if( stream != null )
				{
					stream.Close();
				}
			}
		}





		public static IOConfigAppConfig GetAppConfig()
		{
			IOConfigAppConfig config = null;
			FileStream stream = null;

			// A missing file gives null, which IOConfigExecutive.Create treats as running on real
			// hardware.
			if( File.Exists(IOConfigAppConfig._Filename) == true )
			{
				try
				{
					// This instance is replaced by the deserialized one. An unreadable or
					// malformed file throws out of this method after the stream is closed.
					config = new IOConfigAppConfig();
					stream = new FileStream(IOConfigAppConfig._Filename, FileMode.Open, FileAccess.Read, FileShare.Read);
					XmlSerializer serializer = new XmlSerializer(typeof(IOConfigAppConfig));
					XmlReaderSettings settings = new XmlReaderSettings();
					// With no resolver, external resources that the XML refers to, such as a DTD,
					// are not fetched.
					settings.XmlResolver = null;
					// Deserialization starts from the parameterless constructor's field values, so
					// settings missing from the file keep their defaults.
					config = (IOConfigAppConfig)serializer.Deserialize(XmlReader.Create(stream, settings));
				}
				finally
				{
					if( stream != null )
					{
						stream.Close();
					}
				}
			}

			return config;
		}


		/// <summary>
		/// The four CreateSource_n_Details methods differ only in which instrument's properties
		/// they read. Manufacturer and firmware revision are the same fixed strings for all four,
		/// and the model number and option list are derived from the instrument's type.
		/// </summary>
		public IOConfigSourceDetails CreateSource_1_Details() 
		{
			IOConfigSourceDetails det = new IOConfigSourceDetails();
			det.Manufacturer = "Agilent Technologies";
			det.FirmwareRevision = "C.03.10.S042";

			det.VisaResourceName = Instrument_1_VisaResourceName;
			det.ModelNumber = GenerateModelNumber(Instrument_1_InstrumentType);
			det.SerialNumber = Instrument_1_SerialNumber;
			det.OptionList= GenerateOptionsList(Instrument_1_InstrumentType);

			return det;
		}

		public IOConfigSourceDetails CreateSource_2_Details() 
		{
			IOConfigSourceDetails det = new IOConfigSourceDetails();
			det.Manufacturer = "Agilent Technologies";
			det.FirmwareRevision = "C.03.10.S042";

			det.VisaResourceName = Instrument_2_VisaResourceName;
			det.ModelNumber = GenerateModelNumber(Instrument_2_InstrumentType);
			det.SerialNumber = Instrument_2_SerialNumber;
			det.OptionList= GenerateOptionsList(Instrument_2_InstrumentType);

			return det;
		}

		public IOConfigSourceDetails CreateSource_3_Details() 
		{
			IOConfigSourceDetails det = new IOConfigSourceDetails();
			det.Manufacturer = "Agilent Technologies";
			det.FirmwareRevision = "C.03.10.S042";

			det.VisaResourceName = Instrument_3_VisaResourceName;
			det.ModelNumber = GenerateModelNumber(Instrument_3_InstrumentType);
			det.SerialNumber = Instrument_3_SerialNumber;
			det.OptionList= GenerateOptionsList(Instrument_3_InstrumentType);

			return det;
		}

		public IOConfigSourceDetails CreateSource_4_Details() 
		{
			IOConfigSourceDetails det = new IOConfigSourceDetails();
			det.Manufacturer = "Agilent Technologies";
			det.FirmwareRevision = "C.03.10.S042";

			det.VisaResourceName = Instrument_4_VisaResourceName;
			det.ModelNumber = GenerateModelNumber(Instrument_4_InstrumentType);
			det.SerialNumber = Instrument_4_SerialNumber;
			det.OptionList= GenerateOptionsList(Instrument_4_InstrumentType);

			return det;
		}


		/// <summary>
		/// None maps to the literal "None" and any unlisted id to "Unknown", so these cases yield a
		/// string rather than null.
		/// </summary>
		public string GetVisaResourceName( SimulatedInstrumentId id )
		{
			string name = null;
			switch (id)
			{
				case SimulatedInstrumentId.None:
					name = "None";
					break;
				case SimulatedInstrumentId.Instrument_1:
					name = Instrument_1_VisaResourceName;
					break;
				case SimulatedInstrumentId.Instrument_2:
					name = Instrument_2_VisaResourceName;
					break;
				case SimulatedInstrumentId.Instrument_3:
					name = Instrument_3_VisaResourceName;
					break;
				case SimulatedInstrumentId.Instrument_4:
					name = Instrument_4_VisaResourceName;
					break;
				default:
					name = "Unknown";
					break;
			}

			return name;
		}



		/// <summary>
		/// None and any unlisted id count as switched off.
		/// </summary>
		public bool GetIsOn( SimulatedInstrumentId id )
		{
			// default the return value to false
			bool value = false;

			switch (id)
			{
				case SimulatedInstrumentId.Instrument_1:
					value = Instrument_1_IsOn;
					break;
				case SimulatedInstrumentId.Instrument_2:
					value = Instrument_2_IsOn;
					break;
				case SimulatedInstrumentId.Instrument_3:
					value = Instrument_3_IsOn;
					break;
				case SimulatedInstrumentId.Instrument_4:
					value = Instrument_4_IsOn;
					break;
				default:
					value = false;
					break;
			}

			return value;
		}


		/// <summary>
		/// None and unlisted ids get an empty details object rather than null, so callers can read
		/// its properties without a null check.
		/// </summary>
		public IOConfigSourceDetails GetSourceDetails( SimulatedInstrumentId id )
		{
			IOConfigSourceDetails det = null;

			switch (id)
			{
				case SimulatedInstrumentId.Instrument_1:
					det = CreateSource_1_Details();
					break;
				case SimulatedInstrumentId.Instrument_2:
					det = CreateSource_2_Details();
					break;
				case SimulatedInstrumentId.Instrument_3:
					det = CreateSource_3_Details();
					break;
				case SimulatedInstrumentId.Instrument_4:
					det = CreateSource_4_Details();
					break;
				default:
					det = new IOConfigSourceDetails();
					break;
			}

			return det;	
		}




		/// <summary>
		/// The id is ignored: every simulated card reports the same bus.
		/// </summary>
		public int GetPciBusNumber( SimulatedN5101AId id )
		{
			return _N5101A_PciBusNumber;
		}


		/// <summary>
		/// Ids other than the two cards fall through to the shared bus-number constant.
		/// </summary>
		public int GetPciSlotNumber( SimulatedN5101AId id)
		{
			int value = 0;
			switch (id)
			{
				case SimulatedN5101AId.N5101A_1:
					value = N5101A_1_PciSlotNumber;
					break;
				case SimulatedN5101AId.N5101A_2:
					value = N5101A_2_PciSlotNumber;
					break;
				default:
					value = _N5101A_PciBusNumber;
					break;
			}

			return value;
		}


		/// <summary>
		/// Ids other than the two cards get 999.
		/// </summary>
		public int GetPciDeviceNumber(SimulatedN5101AId id)
		{
			int value = 0;
			switch (id)
			{
				case SimulatedN5101AId.N5101A_1:
					value = N5101A_1_PciDeviceNumber;
					break;
				case SimulatedN5101AId.N5101A_2:
					value = N5101A_2_PciDeviceNumber;
					break;
				default:
					value = 999;
					break;
			}

			return value;
		}

		#endregion

		//---------------------
		// private methods
		//---------------------
		#region Private methods

		private string GenerateModelNumber(SimulatedInstrumentType type)
		{
			string modelNumber = null;
			// Types not listed here produce the model string "Unknown".
			switch (type)
			{
				case SimulatedInstrumentType.RequiredModelNo_RequiredOptionsNo:
					modelNumber = "E4433B";
					break;
				case SimulatedInstrumentType.RequiredModelYes_RequiredOptionsNo:
					modelNumber = "E8269C";
					break;
				case SimulatedInstrumentType.RequiredModelYes_RequiredOptionsYes:
					modelNumber = "E4438C";
					break;
				default:
					modelNumber = "Unknown";
					break;
			}
			return modelNumber;
		}


		private string[] GenerateOptionsList(SimulatedInstrumentType type)
		{
			string[] optionList = null;
			// The two types without required options share one list. The RequiredOptionsYes list
			// is the same list with "002" added in front. Any other type leaves OptionList null.
			switch (type)
			{
				case SimulatedInstrumentType.RequiredModelYes_RequiredOptionsNo:
				case SimulatedInstrumentType.RequiredModelNo_RequiredOptionsNo:
					optionList = new string[] { "005", "400", "401",
												"402", "403", "404",
												"405", "406", "407",
												"408", "409", "410",
												"411", "412", "504" };
					break;
				case SimulatedInstrumentType.RequiredModelYes_RequiredOptionsYes:
					optionList = new string[] { "002", "005", "400", "401", "402", "403",
												"404", "405", "406", "407", "408",
												"409", "410", "411", "412", "504" };
					break;
			}

			return optionList;
		}

		#endregion
	}	
}
