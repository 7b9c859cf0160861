/*
 * Stands in for a card when no hardware is used, taking every property from an IOConfigAppConfig.
 * The constructor builds the address from the settings for the given id, then Mount copies that
 * id's bus, slot, bar code, name, port result and recognition flag into fields. Mount also loads
 * the name and bar code into the base class without raising events. Both loopback methods only
 * report whether the card is recognized and has a good data port. The reset does nothing, the
 * light is a plain field, and name changes are kept in memory only.
 */
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5101A.Pci;
using System.Text;

namespace Agilent.BasebandStudio.IOConfig
{
    internal class IOConfigN5101A_Simulation : IOConfigN5101A
    {
        #region Private Members

        SimulatedN5101AId _SimulatedN5101AId = SimulatedN5101AId.N5101A_1;

        //=============================
        // Application simulation flags
        //=============================

        private IOConfigAppConfig _AppConfig = null;

        //======================
        // Instrument properties
        //======================

        int _PciBusNumber = 0;
        int _PciSlotNumber = 0;

        #endregion

        #region Properties

        string _BarCode = null;
        string _Name = null;

        bool _HasGoodLvdsA = false;
        bool _IsRecognizedByWindows = false;

        bool _RearPanelLed = false;

        public override bool Led { get { return _RearPanelLed; } set { _RearPanelLed = value; } }

        #endregion

        #region Public Members

        /// <summary>
        /// The address comes from appConfig's GetPciBusNumber and GetPciDeviceNumber, separately
        /// from the bus and slot fields that Mount reads for Description.
        /// </summary>
        public IOConfigN5101A_Simulation(SimulatedN5101AId id, IOConfigAppConfig appConfig) : base(
            new PciMercuryAddress(
                appConfig.GetPciBusNumber(id), 
                appConfig.GetPciDeviceNumber(id)),
                new IOConfigAddressRegistrar_Simulation(appConfig))
        {
            _SimulatedN5101AId = id;
            _AppConfig = appConfig;
            this.Mount(id, appConfig);
        }

        /// <summary>
        /// Example: bus 3 and slot 7 give "Simulated PCI Bus 3 Slot 7".
        /// </summary>
        public override string Description
        {
            get
            {
                StringBuilder str = new StringBuilder();
                str.Append( "Simulated PCI Bus ");
                str.Append( _PciBusNumber);
                str.Append( " Slot ");
                str.Append( _PciSlotNumber);
                return str.ToString();
            }
        }

        public override void DoLvdsResetAfterLoopbackTest()
        {
        }

        /// <summary>
        /// Passes only when both settings flags are true, so a card mounted with an unknown id
        /// always fails.
        /// </summary>
        public override bool DoLvdsAExternalFixtureLoopbackTest()
        {
            return ( _IsRecognizedByWindows && _HasGoodLvdsA);
        }

        public override bool ProvideLvdsAInternalLoopback()
        {            
            return ( _IsRecognizedByWindows && _HasGoodLvdsA);
        }

        #endregion

        /// <summary>
        /// Nothing is stored: a name set through Name lives only in the base field of this object,
        /// and the next Discover reloads the name from settings.
        /// </summary>
        protected override void PersistName(string name)
        {

        }

        /// <summary>
        /// Values are gathered in locals and assigned together after the switch. Any id other than
        /// N5101A_1 or N5101A_2 gets bus and slot 99, the name and bar code "Unknown", and both
        /// flags false.
        /// </summary>
        private void Mount(SimulatedN5101AId id, IOConfigAppConfig appConfig)
        {
            int busNumber = 0, deviceNumber = 0;

            string barCode = null;
            string name = null;

            bool hasGoodLvdsA = false;
            bool isRecognizedByWindows = false;

            switch (id)
            {
                case SimulatedN5101AId.N5101A_1:
                    busNumber = appConfig.N5101A_1_PciBusNumber;
                    deviceNumber = appConfig.N5101A_1_PciSlotNumber;
                    barCode = appConfig.N5101A_1_BarCode;
                    name = appConfig.N5101A_1_Name;
                    hasGoodLvdsA = appConfig.N5101A_1_HasGoodLvdsA;
                    isRecognizedByWindows = appConfig.N5101A_1_IsRecognizedByWindows;
                    break;
                case SimulatedN5101AId.N5101A_2:
                    busNumber = appConfig.N5101A_2_PciBusNumber;
                    deviceNumber = appConfig.N5101A_2_PciSlotNumber;
                    barCode = appConfig.N5101A_2_BarCode;
                    name = appConfig.N5101A_2_Name;
                    hasGoodLvdsA = appConfig.N5101A_2_HasGoodLvdsA;
                    isRecognizedByWindows = appConfig.N5101A_2_IsRecognizedByWindows;
                    break;
                default:
                    busNumber = 99;
                    deviceNumber = 99;
                    barCode = "Unknown";
                    name = "Unknown";
                    hasGoodLvdsA = false;
                    isRecognizedByWindows = false;
                    break;
            }

            _PciBusNumber = busNumber;
            _PciSlotNumber = deviceNumber;
            _BarCode = barCode;
            _Name = name;
            _HasGoodLvdsA = hasGoodLvdsA;
            _IsRecognizedByWindows = isRecognizedByWindows;

            // Silent loads keep construction from calling PersistName or raising NameChanged.
            base.SilentLoadName(_Name);
            base.SilentLoadBarCode(barCode);
        }

    }
}
