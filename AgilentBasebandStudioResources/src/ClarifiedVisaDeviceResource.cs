/*
 * Wraps a VISA device address together with caller-supplied identity and option arrays, and
 * exposes the identity fields as trimmed strings. The identity array is read by position: 0
 * manufacturer, 1 model, 2 serial number, 3 firmware revision. It must therefore hold at least
 * four elements, or these getters throw IndexOutOfRangeException. The public constructors fill in
 * the other half of the name/address pair through NameManager. Both then chain into one private
 * constructor that stores the arrays as given.
 */
using System;

using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Visa;

using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.Resources
{
    public enum ClarifyResult
    {
        Unclarified,
        NonSource,
        NonMessengerSource,
        MessengerSource,
        TimedOut,
        Error
    }

    public class ClarifiedVisaDeviceResource : AtomicResource
    {
        private String[] _IdnResult;
        private String[] _OptResult;

        #region Constructors

        private ClarifiedVisaDeviceResource(String name,
                                           Address address,
                                           String[] idnResult,
                                           String[] optResult)
            : base(address)
        {
            _IdnResult = idnResult;
            _OptResult = optResult;
        }

        public ClarifiedVisaDeviceResource(Address address, String[] idnResult, String[] optResult)
            : this(NameManager.GetName(address), address, idnResult, optResult)
        {
        }

        public ClarifiedVisaDeviceResource(String name, String[] idnResult, String[] optResult)
            : this(name, NameManager.GetAddress(name), idnResult, optResult)
        {
        }

        #endregion

        #region ClarifiedVisaDeviceResource Members

        /// <summary>
        /// Hides the base property to return the typed address; the cast throws
        /// InvalidCastException if the stored address is not a VisaDeviceAddress.
        /// </summary>
        public new VisaDeviceAddress Address
        {
            get
            {
                return (VisaDeviceAddress) base.Address;
            }
        }

        public String FirmwareRevision
        {
            get
            {
                return _IdnResult[3].Trim();
            }
        }

        public Boolean IsEsg
        {
            get
            {
                // This is an exact, case-sensitive comparison against the trimmed model field, so
                // a reply with surrounding spaces still matches but a different letter case does
                // not.
                return ModelNumber == "E4438C";
            }
        }

        public Boolean IsPsg
        {
            get
            {
                return ModelNumber == "E8267C";
            }
        }

        public String Manufacturer
        {
            get
            {
                return _IdnResult[0].Trim();
            }
        }

        public String ModelNumber
        {
            get
            {
                return _IdnResult[1].Trim();
            }
        }

        public String[] Options
        {
            get
            {
                // Returns the stored array itself, so any change a caller makes to its elements is
                // seen by every later reader.
                return _OptResult;
            }
        }

        public String SerialNumber
        {
            get
            {
                return _IdnResult[2].Trim();
            }
        }
        #endregion
    }
}
