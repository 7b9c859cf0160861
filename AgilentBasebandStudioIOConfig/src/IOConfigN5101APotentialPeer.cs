/*
 * Describes instruments found on VISA that may or may not be able to pair with the baseband card.
 * Every kind exposes a Description, which is its VISA resource name, and a TypeDescription label.
 * The upgradeable and incompatible kinds wrap a details record; the unreachable kind can be
 * clarified. Clarify runs the subclass's PerformClarification and raises Clarified for any result
 * except TimedOut. The real subclass asks the VISA source container and maps its result code, and
 * the simulated one always reports TimedOut.
 */
using System;

using Agilent.BasebandStudio.N5101A.Pci;
using Agilent.BasebandStudio.Resources;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// A VISA instrument that <b>MAY OR MAY NOT</b> be a peer.  NOTE:  create in one of its derivative classes.
    /// </summary>
    public abstract class IOConfigN5101APotentialPeer
    {    
        public abstract string Description
        {
            get;
        }




        public abstract string TypeDescription
        {
            get;
        }


        public IOConfigN5101APotentialPeer()
        {
        }
    }



    /// <summary>
    /// A non-compatible instrument, but it has the ability to be upgraded.
    /// </summary>
    public class IOConfigN5101APotentialPeerUpgradeable : IOConfigN5101APotentialPeer
    {
        private IOConfigSourceDetails  _SourceDetails = null;
        /// <summary>
        /// A static label shared by all instances. It is the only member whose value differs from
        /// the incompatible class.
        /// </summary>
        private static readonly string _UpgradeableTypeDescription = "Non Compatible Option";


        public IOConfigN5101APotentialPeerUpgradeable(IOConfigSourceDetails sourceDetails) : base()
        {
            // The record is stored as given. Every getter below reads through it, so it must be
            // non-null.
            _SourceDetails = sourceDetails;
        }


        public IOConfigN5101APotentialPeerUpgradeable(ClarifiedVisaDeviceResource resource) : base()
        {
            // The details record is built from the clarified resource when the object is
            // constructed.
            _SourceDetails = new IOConfigSourceDetails(resource);
        }


        public override string Description
        {
            get
            {
                return _SourceDetails.VisaResourceName;
            }
        }


        public override string TypeDescription
        {
            get
            {
                return _UpgradeableTypeDescription;
            }
        }



        public string ModelNumber
        {
            get
            {
                return _SourceDetails.ModelNumber;
            }
        }


        public string SerialNumber
        {
            get
            {
                return _SourceDetails.SerialNumber;
            }
        }



        public string Options
        {
            get
            {
                return _SourceDetails.Options;
            }
        }


        public string FirmwareRevision
        {
            get
            {
                return _SourceDetails.FirmwareRevision;
            }
        }
    }



    /// <summary>
    /// A non-compatible instrument that cannot be upgraded.
    /// </summary>
    public class IOConfigN5101APotentialPeerIncompatible : IOConfigN5101APotentialPeer
    {
        private IOConfigSourceDetails  _SourceDetails = null;
        /// <summary>
        /// This class has the same shape as the upgradeable class; only this label differs.
        /// </summary>
        private static readonly string _IncompatibleTypeDescription = "Non Compatible Instrument";


        public IOConfigN5101APotentialPeerIncompatible(IOConfigSourceDetails sourceDetails) : base()
        {            
            _SourceDetails = sourceDetails;
        }


        public IOConfigN5101APotentialPeerIncompatible(ClarifiedVisaDeviceResource resource) : base()
        {            
            _SourceDetails = new IOConfigSourceDetails(resource);
        }



        public override string Description
        {
            get
            {
                return _SourceDetails.VisaResourceName;
            }
        }


        public override string TypeDescription
        {
            get
            {
                return _IncompatibleTypeDescription;
            }
        }



        public string ModelNumber
        {
            get
            {
                return _SourceDetails.ModelNumber;
            }
        }


        public string SerialNumber
        {
            get
            {
                return _SourceDetails.SerialNumber;
            }
        }



        public string Options
        {
            get
            {
                return _SourceDetails.Options;
            }
        }


        public string FirmwareRevision
        {
            get
            {
                return _SourceDetails.FirmwareRevision;
            }
        }
    }


    /// <summary>
    /// A VISA instrument that has not been clarified.  NOTE:  create in one of its derivative classes.
    /// </summary>
    public abstract class IOConfigN5101APotentialPeerUnclarified : IOConfigN5101APotentialPeer
    {
        private static readonly string _UnclarifiedTypeDescription = "Unreachable Visa Instrument";


        public IOConfigN5101APotentialPeerUnclarified() : base()
        {
        }


        public override string TypeDescription
        {
            get
            {
                return _UnclarifiedTypeDescription;
            }
        }


        public IOConfigClarifyResult Clarify(int ClarificationTimeout_sec)
        {
            IOConfigClarifyResult result = PerformClarification(ClarificationTimeout_sec);
            
            // A TimedOut result raises nothing, so listeners still treat the instrument as
            // unreachable. Every other result, including NonSource, raises Clarified once per
            // call, and calling Clarify again raises it again.
            if (result != IOConfigClarifyResult.TimedOut)
            {
                OnClarified(new EventArgs());
            }
            
            return result;
        }

        protected abstract IOConfigClarifyResult PerformClarification(int ClarificationTimeout_sec);



        /// <summary>
        /// Raised synchronously on the thread that calls Clarify, with this object as the sender.
        /// </summary>
        public event EventHandler Clarified;

        protected void OnClarified(EventArgs args)
        {
            if (Clarified != null)
            {
                Clarified(this, args);
            }
        }
    }


    internal class IOConfigN5101APotentialPeerUnclarified_NonSimulation : IOConfigN5101APotentialPeerUnclarified
    {
        private IOConfigVisaSources      _VisaSources       = null;
        private VisaDeviceResource       _VisaDeviceResource= null;


        public IOConfigN5101APotentialPeerUnclarified_NonSimulation(IOConfigVisaSources resourceContainer, VisaDeviceResource resource) : base()
        {
            _VisaSources        = resourceContainer;
            _VisaDeviceResource = resource;
        }


        public override string Description
        {
            get
            {
                return _VisaDeviceResource.Address.VisaResourceName;
            }
        }


        protected override IOConfigClarifyResult PerformClarification(int ClarificationTimeout_sec)
        {
            ClarifyResult result = ClarifyResult.Unclarified;
            ClarifiedVisaDeviceResource clarifiedResource = null;
            // The seconds count becomes a TimeSpan of days, hours, minutes, seconds and
            // milliseconds, so 10 gives 10 s. Only the result code is passed on.
            result = _VisaSources.Clarify(_VisaDeviceResource, new TimeSpan(0,0,0,ClarificationTimeout_sec, 0), out clarifiedResource);
            return Convert(result);
        }



        private IOConfigClarifyResult Convert(ClarifyResult result)
        {
            // Starts at TimedOut, so any unmapped result also ends as TimedOut.
            IOConfigClarifyResult convertedResult = IOConfigClarifyResult.TimedOut;

            switch (result)
            {
                case ClarifyResult.MessengerSource :
                    convertedResult = IOConfigClarifyResult.N5101ACompatibleSource;
                    break;

                case ClarifyResult.NonMessengerSource :
                    convertedResult = IOConfigClarifyResult.NonN5101ACompatibleSource;
                    break;

                case ClarifyResult.NonSource :
                    convertedResult = IOConfigClarifyResult.NonSource;
                    break;

                case ClarifyResult.TimedOut :
                    convertedResult = IOConfigClarifyResult.TimedOut;
                    break;

                // Unclarified and unknown values also map to TimedOut, so Clarify raises no event
                // when the container did not settle the instrument.
                case ClarifyResult.Unclarified :
                    convertedResult = IOConfigClarifyResult.TimedOut;
                    break;

                default:
                    convertedResult = IOConfigClarifyResult.TimedOut;
                    break;
            }


            return convertedResult;
        }

    }


    internal class IOConfigN5101APotentialPeerUnclarified_Simulation : IOConfigN5101APotentialPeerUnclarified
    {
        private SimulatedInstrumentId            _SimulatedInstrumentId = SimulatedInstrumentId.None;
        private string                           _VisaResourceName      = null;
        private IOConfigAppConfig                _AppConfig             = null;

        public IOConfigN5101APotentialPeerUnclarified_Simulation(SimulatedInstrumentId id, IOConfigAppConfig appConfig)
        {
            _SimulatedInstrumentId = id;
            // The resource name is looked up once here and kept, and Description returns the
            // stored string.
            _VisaResourceName = appConfig.GetVisaResourceName(id);
            _AppConfig = appConfig;
        }


        public override string Description
        {
            get
            {
                return _VisaResourceName;
            }
        }


        /// <summary>
        /// Always returns TimedOut, so Clarify on a simulated instrument never raises Clarified.
        /// </summary>
        protected override IOConfigClarifyResult PerformClarification(int ClarificationTimeout_sec)
        {
            // has no significance for a simulated source
            return IOConfigClarifyResult.TimedOut;
        }

    }
}
