/*
 * Holds discovered instruments in four lists and moves each one from the unidentified list to one
 * of three identified lists as it is queried. Clarify checks that the device is still
 * unidentified, then has DoClarification open a session and query its identity and options. It
 * files the result and removes the device from the unidentified list. A device that gave no usable
 * answer stays where it was, so Clarify can be called for it again later. The properties return
 * the live lists, so callers see and can change the same collections this class updates.
 */
using System;
using System.IO;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// Sources - a collection class that holds VISA sources.
    /// </summary>
    public class IOConfigVisaSources
    {
        // Constructor
        public IOConfigVisaSources()
        { 
            // All four lists start empty, and Discover fills only the unidentified one.
            _UnclarifiedVisaDevices = new ResourceList();
            _MessengerSources = new ResourceList();
            _NonMessengerSources = new ResourceList();
            _NonSources = new ResourceList();
        }

        ResourceList _UnclarifiedVisaDevices;
        /// <summary>
        /// ResourceList of VisaDeviceResources that have not yet been clarified.
        /// </summary>
        public ResourceList UnclarifiedVisaDevices
        {
            get { return _UnclarifiedVisaDevices; }
        }

        ResourceList _MessengerSources;
        /// <summary>
        /// ResourceList of ClarifiedVisaDeviceResources that can send messages.
        /// </summary>
        public ResourceList MessengerSources
        {
            get { return _MessengerSources; }
        }

        ResourceList _NonMessengerSources;
         /// <summary>
        /// ResourceList of ClarifiedVisaDeviceResources that cannot send messages.
        /// </summary>
        public ResourceList NonMessengerSources
        {
            get { return _NonMessengerSources; }
        }

        ResourceList _NonSources;
        /// <summary>
        /// ResourceList of ClarifiedVisaDeviceResources that cannot serve as sources.
        /// </summary>
        public ResourceList NonSources
        {
            get { return _NonSources; }
        }

        /// <summary>
        /// Method called to clarify a VisaDeviceResource
        /// </summary>
        /// <param name="unclarifiedVisaDevice">
        /// The VisaDeviceResource to clarify
        /// </param>
        /// <param name="timeout">
        /// The timespan to wait for an answer from the device
        /// </param>
        /// <param name="clarifiedVisaDevice">
        /// The clarified device
        /// </param>
        /// <returns>
        /// Result;  One of the following: (ClarifyResult.MessengerSource|ClarifyResult.NonMessengerSource|ClarifyResult.NonSource|ClarifyResult.TimedOut).
        /// </returns>
        public ClarifyResult Clarify(VisaDeviceResource unclarifiedVisaDevice, 
            TimeSpan timeout, 
            out ClarifiedVisaDeviceResource clarifiedVisaDevice)
        {
            if (unclarifiedVisaDevice == null)
                throw new System.ArgumentNullException("unclarifiedVisaDevice");
            // Only a device still in the unidentified list may be clarified. Calling again after a
            // success throws ArgumentException, because the device has already been removed.
            if (!_UnclarifiedVisaDevices.Contains(unclarifiedVisaDevice))
                throw new System.ArgumentException("Unclarified VISA device not found", "unclarifiedVisaDevice");

            // Try to clarify the device
            ClarifyResult result =  DoClarification(unclarifiedVisaDevice, timeout, out clarifiedVisaDevice);
            bool successful;
            
            // Sort the newly clarified device into one of the lists
            switch (result)
            {
                // Each identified result files the device in exactly one list. TimedOut, or any
                // other value, reaches the default case and leaves every list unchanged.
                case ClarifyResult.MessengerSource:
                    _MessengerSources.Add(clarifiedVisaDevice);
                    successful = true;
                    break;
                case ClarifyResult.NonMessengerSource:
                    _NonMessengerSources.Add(clarifiedVisaDevice);
                    successful = true;
                    break;
                case ClarifyResult.NonSource:
                    _NonSources.Add(clarifiedVisaDevice);
                    successful = true;
                    break;
                default:
                    successful = false;
                    break;
            }

            // Remove it from the unclarified list
            if (successful)
            {
                // Removal happens only after the device has been added to another list, so on
                // success the device moves rather than appearing twice or vanishing.
                _UnclarifiedVisaDevices.Remove(unclarifiedVisaDevice);
            }
            
            // Return the result
            return result;
        }
        
        /// <summary>
        /// Method called to clarify a VisaDeviceResource
        /// </summary>
        /// <param name="unclarifiedVisaDevice">
        /// The VisaDeviceResource to clarify
        /// </param>
        /// <param name="timeout">
        /// The timespan to wait for an answer from the device
        /// </param>
        /// <param name="clarifiedVisaDevice">
        /// The clarified device
        /// </param>
        /// <returns>
        /// Result;  One of the following: (ClarifyResult.MessengerSource|ClarifyResult.NonMessengerSource|ClarifyResult.NonSource|ClarifyResult.TimedOut).
        /// </returns>
        private ClarifyResult DoClarification(VisaDeviceResource unclarifiedVisaDevice, 
            TimeSpan timeout, 
            out ClarifiedVisaDeviceResource clarifiedVisaDevice)
        {
            if (unclarifiedVisaDevice == null)
                throw new System.ArgumentNullException("unclarifiedVisaDevice");

            // Starts as TimedOut, so every exit that does not reach a classification reports the
            // device as unanswered.
            ClarifyResult result = ClarifyResult.TimedOut;

            clarifiedVisaDevice = null;
            try
            {
                // Open a session with the device
                InstrumentIOSession session;
                session = InstrumentIO.Create(unclarifiedVisaDevice.Address.VisaResourceName);
                // A null session is treated the same as no answer.
                if (session == null)
                {
                    clarifiedVisaDevice = null;
                    return ClarifyResult.TimedOut;
                }
                session.Connect();
                // The timeout is applied after connecting and converted to whole milliseconds, so
                // 2.5 seconds becomes 2500.
                session.TimeoutInMs = (int)timeout.TotalMilliseconds;

                string idnResp;
                string type;
                string optResp;
                string[] optList;
                try
                {
                    // Ask for the device's identity
                    session.WriteLine("*IDN?");
                    idnResp = session.ReadLine();
                    // The identity reply is split on commas, and its second field, trimmed, is
                    // taken as the model. A reply with fewer than two fields throws
                    // IndexOutOfRangeException, which the outer catch turns into TimedOut.
                    string[] parsedIdStrings = idnResp.Split(",".ToCharArray());
                    type = parsedIdStrings[1].Trim();

                    // Only these two models are asked for their options. Every other model is
                    // classified NonSource without a second query and gets a null option list.
                    if ( type.Equals("E4438C" ) ||  type.Equals("E8267C") ) // Could be interesting...
                    {
                        session.WriteLine("DIAG:INFO:OPT?");
                        optResp = session.ReadLine();
                        optList = optResp.Split(",".ToCharArray());
                        result = ClarifyResult.NonMessengerSource;
                        foreach(string optionString in optList)
                        {
                            // An option must equal "601" or "602" exactly. A reply of "001,602"
                            // yields MessengerSource, while "001,003" leaves the result at
                            // NonMessengerSource.
                            if (optionString == "601" || optionString == "602")
                            {
                                result = ClarifyResult.MessengerSource;
                                break;
                            }
                        }
                    }
                    else // Not interesting, definitely not a source
                    {
                        optList = null;
                        result = ClarifyResult.NonSource;
                    }
                    
                    // The clarified resource keeps the address, the full split identity fields and
                    // the option list, which is null for non-sources.
                    clarifiedVisaDevice = new ClarifiedVisaDeviceResource(unclarifiedVisaDevice.Address, 
                        parsedIdStrings, optList);
                }
                finally
                {
                    // The session is closed whether or not the queries succeed, before the outer
                    // catch sees any exception.
                    session.Close();
                }
            }
            catch // Timed out or could not connect
            {
                // Any exception, whether from creating, connecting, writing, reading or parsing,
                // discards a partly built result and reports TimedOut.
                result = ClarifyResult.TimedOut;
                clarifiedVisaDevice = null;
            }
            return result;
        }
    }
}
