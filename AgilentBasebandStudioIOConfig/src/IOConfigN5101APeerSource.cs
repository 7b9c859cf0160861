/*
 * Base for a compatible signal generator that can be paired with the baseband card. It keeps the
 * instrument's VISA address, an I/O timeout, a display flag and an optional details record.
 * Writing to the display, the loopback test and loading details are left to subclasses. The
 * identity properties all read through SourceDetails: they give real values only after a subclass
 * or caller has set it, and the literal "Unavailable" before then. Timeout_sec is state shared
 * with the non-simulated subclass, which reads it on every display write.
 */
using Agilent.BasebandStudio.Resources;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// A COMPATIBLE VISA instrument.  NOTE:  create in one of its derivative classes.
    /// </summary>
    public abstract class IOConfigN5101APeerSource : IOConfigN5101APeer
    {
        private bool                      _HasDisplayHello    = false;

        /// <summary>
        /// In seconds, not milliseconds. The non-simulated display methods multiply it by 1000, so
        /// the default 5 becomes a 5000 ms session timeout.
        /// </summary>
        private int                       _Timeout_sec        = 5;        
        private VisaDeviceAddress         _Address            = null;
        private IOConfigSourceDetails     _IOConfigSourceDetails = null;


        public IOConfigN5101APeerSource(VisaDeviceAddress address) : base()
        {
            // The address is fixed for the object's life, because only a getter exposes it.
            _Address = address;
        }


        public VisaDeviceAddress Address
        {
            get
            {
                return _Address;
            }
        }


        public override string Description
        {
            get
            {
                // The description is the VISA resource name of the address given to the
                // constructor.
                return this.Address.VisaResourceName;
            }
        }


        public override string TypeDescription
        {
            get
            {
                return "Compatible Instrument";
            }
        }



        /// <summary>
        /// The object must load details for it to succeed in 
        /// making some its affirmations.
        /// </summary>
        public bool HasPropertiesLoaded
        {
            get
            {
                // True once SourceDetails holds a non-null record. The SourceDetails setter is
                // public, so setting it back to null makes this false again.
                return (_IOConfigSourceDetails != null);
            }
        }


        public string Manufacturer
        {
            get
            {
                // Each identity getter below follows the same rule. With no details record it
                // returns the literal "Unavailable" instead of null, so callers can show the value
                // directly.
                if (SourceDetails != null)
                {
                    return SourceDetails.Manufacturer;
                }
                else
                {
                    return "Unavailable";
                }
            }
        }


        public string ModelNumber
        {
            get
            {
                if (SourceDetails != null)
                {
                    return SourceDetails.ModelNumber;
                }
                else
                {
                    return "Unavailable";
                }
            }
        }
        
        public string SerialNumber
        {
            get
            {
                if (SourceDetails != null)
                {
                    return SourceDetails.SerialNumber;
                }
                else
                {
                    return "Unavailable";
                }
            }
        }


        public string FirmwareRevision
        {
            get
            {
                if (SourceDetails != null)
                {
                    return SourceDetails.FirmwareRevision;
                }
                else
                {
                    return "Unavailable";
                }
            }
        }


        public string Options
        {
            get
            {
                if (SourceDetails != null)
                {
                    return SourceDetails.Options;
                }
                else
                {
                    return "Unavailable";
                }
            }
        }




        public int Timeout_sec
        {
            get
            {
                return _Timeout_sec;
            }
            set
            {
                _Timeout_sec = value;
            }
        }

        public bool HasDisplayHello
        {
            get
            {
                return _HasDisplayHello;
            }
            set
            {
                _HasDisplayHello = value;
            }
        }

        public IOConfigSourceDetails SourceDetails
        {
            get
            {
                return _IOConfigSourceDetails;
            }
            set
            {
                _IOConfigSourceDetails = value;
            }
        }



        /// <summary>
        /// Each subclass decides how these calls reach an instrument. The simulated one ignores
        /// display calls and takes the loopback result from configuration.
        /// </summary>
        public abstract void WriteToDisplay(string message);


        public abstract void ResetDisplay();


        public abstract bool DoLvdsExternalFixtureLoopbackTest(bool isLoopback);


        /// <summary>
        /// Returns whether details were loaded. Both subclasses shown return false, and where
        /// details exist they are set in the constructor instead.
        /// </summary>
        public abstract bool LoadDetails();

    }



}
