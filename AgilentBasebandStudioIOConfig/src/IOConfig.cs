/*
 * Declares the shared vocabulary for instrument discovery: result enumerations for classifying a
 * device and for test outcomes, event delegate signatures, identifiers for simulated instruments,
 * and thin P/Invoke wrappers over the agvisa32 VISA library. The VisaInterop functions return raw
 * VISA status codes, and callers such as VisaSession pass those codes to VisaSession.CheckStatus,
 * which turns failures into exceptions. The VisaAttribute and VisaAccessMode values go straight to
 * those native calls, so their numbers must match what the library expects. A small helper that
 * joins strings with a separator completes the set.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// IOConfigClarifyResult enumerant defines the possible results of clarifying a VISA resource to be either a VISA source, N5101ACompatible VISAsource,Non N5101ACompatible VISAsource or timeout
    /// </summary>
    public enum IOConfigClarifyResult
    {
        N5101ACompatibleSource,
        NonN5101ACompatibleSource,
        NonSource,
        TimedOut
    }

    /// <summary>
    /// IOConfigTestResult enumerant defines the possible results of running a test 
    /// on an IOConfig object (Untested, Passed, or Failed).
    /// </summary>
    public enum IOConfigTestStatus
    {
        /// <summary>
        /// Untested means that a test is not relevant or has not been run
        /// </summary>
        Untested,

        /// <summary>
        /// Passed means that a test ran successfully
        /// </summary>
        Passed,

        /// <summary>
        /// Failed means that a test ran unsuccessfully
        /// </summary>
        Failed
    }

    /// <summary>
    /// IOConfigN5101AConfigAddedOrRemovedEventHandler delegate represents the method
    /// responsible for handling a n5101A config added or removed event.
    /// The method accepts the event sender and event args (IOConfigN5101AConfigAddedOrRemovedArgs).
    /// </summary>
    public delegate void IOConfigN5101AConfigAddedOrRemovedEventHandler(object sender, IOConfigN5101AConfigAddedOrRemovedArgs args);

    /// <summary>
    /// IOConfigN5101AConfigValidatedEventHandler delegate represents the method
    /// responsible for handling a n5101A config validated event.
    /// The method accepts the event sender and event args (IOConfigN5101AConfigValidatedEventArgs).
    /// </summary>
    public delegate void IOConfigN5101AConfigValidatedEventHandler(object sender, IOConfigN5101AConfigValidatedEventArgs e);

    /// <summary>
    /// SimulatedInstrumentId represents the ID of the instrument within the IOConfig xml file
    /// </summary>
    public enum SimulatedInstrumentId {
        /// <summary>
        /// None sits outside the four numbered instruments, and the simulated mount visits only
        /// Instrument_1 to Instrument_4, so None never produces a device there.
        /// </summary>
        None,
        Instrument_1,
        Instrument_2,
        Instrument_3,
        Instrument_4
    }

    /// <summary>
    ///  SimulatedN5101AId represents an N5101A within IO config xml
    /// </summary>
    public enum SimulatedN5101AId {
        N5101A_1,
        N5101A_2,       
    }

    /// <summary>
    /// Simulated instrument response types
    /// </summary>
    public enum SimulatedInstrumentType {
        /// <summary>
        /// Each name pairs whether the model qualifies with whether the required options are
        /// present; a model that does not qualify appears only with options absent.
        /// </summary>
        RequiredModelYes_RequiredOptionsYes,
        RequiredModelYes_RequiredOptionsNo,
        RequiredModelNo_RequiredOptionsNo
    }

    /// <summary>
    /// Visa Manager functions and constants.
    /// </summary>
    public class VisaInterop
    {
        /// Clears a VISA session.
        [DllImport("agvisa32.dll", EntryPoint = "viClear")]
        public static extern int Clear(uint session);

        /// Closes the VISA object.
        [DllImport("agvisa32.dll", EntryPoint = "viClose")]
        public static extern int Close(uint session);

        /// Continues to find all instruments that matched the viFindRsrc expr.
        [DllImport("agvisa32.dll", EntryPoint = "viFindNext")]
        public static extern int FindNext(uint findList, byte[] desc);

        /// Finds all instruments controlled by the Visa Resource Manager.
        [DllImport("agvisa32.dll", EntryPoint = "viFindRsrc")]
        public static extern int FindRsrc(uint session, 
            string expr, 
            out uint findList, 
            out uint retCnt,  
            byte[] desc);

        /// Obtains the value of an attribute of a resource.
        [DllImport("agvisa32.dll", EntryPoint = "viGetAttribute")]
        public static extern int GetAttribute(uint vi,
            VisaAttribute attribute,
            out uint attrState);

        /// Opens a new session with the resource manager.
        [DllImport("agvisa32.dll", EntryPoint = "viOpen")]
        public static extern int Open(uint session,
            string rsrcName,
            VisaAccessMode accessMode,
            uint timeout,
            out uint vi);

        /// Opens the Visa Resource Manager session.
        [DllImport("agvisa32.dll", EntryPoint = "viOpenDefaultRM")]
        public static extern int OpenDefaultRM(out uint session);

        /// Uses VISA to Read data
        [DllImport("agvisa32.dll", EntryPoint = "viRead")]
        public static extern int Read(uint session,
            byte[] buf,
            uint count,
            out uint retCount);

        /// Sets an attribute for the resource.
        [DllImport("agvisa32.dll", EntryPoint = "viSetAttribute")]
        public static extern int SetAttribute(uint vi,
            VisaAttribute attribute,
            uint attrState);

        /// Translates error from numeric status value in viStatus format to a string.
        [DllImport("agvisa32.dll", EntryPoint = "viStatusDesc")]
        public static extern int StatusDesc(uint vi, 
            int status, 
            byte[] desc);

        /// Uses VISA to Write data
        [DllImport("agvisa32.dll", EntryPoint = "viWrite")]
        public static extern int Write(uint session,
            byte[] buf,
            uint count,
            out uint retCount);
    }

    /// <summary>
    /// VisaAttribute enumeration defines the possible values for VISA attributes.
    /// </summary>
    public enum VisaAttribute
    {
        /// <summary>
        /// Both attribute IDs pass unchanged to viSetAttribute and viGetAttribute. VisaSession uses
        /// SendEndEnable around each write and TimeoutValue for its Timeout property, so these
        /// numbers must stay as the native library defines them.
        /// </summary>
        SendEndEnable = 0x3fff0016,
        TimeoutValue  = 0x3fff001a
    }

    /// <summary>
    /// VisaAccessMode enumeration defines the possible values for accessMode parameter of 
    /// viOpen method.
    /// </summary>
    public enum VisaAccessMode
    {
        /// <summary>
        /// VisaSession.Open always passes NoLock, so the sessions it opens take no lock on the
        /// instrument.
        /// </summary>
        NoLock        = 0,
        ExclusiveLock = 1, 
        SharedLock    = 2, 
        LoadConfig    = 4
    }

    /// <summary>
    /// SeparatedElementStringListBuilder joins string elements with a separator.
    /// </summary>
    public class SeparatedElementStringListBuilder
    {
        /// <summary>
        /// The parameterless constructor leaves this default of a comma followed by a space. The
        /// Separator property can change it between Convert calls.
        /// </summary>
        string _Separator = ", ";

        /// <summary>
        /// Constructor
        /// </summary>
        public SeparatedElementStringListBuilder() 
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        public SeparatedElementStringListBuilder(string separator)
        {
            // A null separator is accepted, but StringBuilder.Append ignores null, so Convert
            // would then join the values with nothing between them.
            _Separator = separator;
        }

        /// <summary>
        /// Separator setting property.
        /// </summary>
        public string Separator
        {
            get { return _Separator; }
            set { _Separator = value; }
        }

        /// <summary>
        /// Joins the given values, placing the separator between them.
        /// </summary>
        public string Convert(string[] vals)
        {
            // A null vals throws NullReferenceException here. An empty array gives lastIndex -1,
            // so the loop never runs and Convert returns an empty string.
            int valsCount = vals.Length;
            int lastIndex = valsCount - 1;
            StringBuilder sb = new StringBuilder();
            for(int i=0; i<valsCount; i++)
            {
                // A null element appends nothing but still gets its separator, so {"a", null, "b"}
                // gives "a, , b".
                sb.Append(vals[i]);
                // The separator follows every element except the last. For {"a","b","c"} with the
                // default separator the result is "a, b, c", and a single element comes back with
                // no separator.
                if (i != lastIndex)
                    sb.Append(_Separator);
            }
            return sb.ToString();
        }
    }
}
