/*
 * Wraps one VISA instrument session over the native VisaInterop calls. Open gets the resource
 * manager and opens the named resource; after that, Clear, Read, Write and the Timeout property
 * act on the stored session handle until Close. CheckStatus is the shared gate, also used by the
 * explorer: any status other than the two accepted success codes becomes an ApplicationException
 * carrying the library's description. Write sets the session's send-end attribute for the duration
 * of the write and restores the previous value afterward.
 */
using System;
using System.IO;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// Class representing a Visa session helping reduce code duplicity.
    /// </summary>
    public class VisaSession
    {
        private bool   _IsOpen;
        private string _VisaResourceName;
        /// <summary>
        /// Zero until Open succeeds. Clear, Read, Write and the properties use whatever handle is
        /// stored here, so Open must be called first.
        /// </summary>
        private uint   _Session=0;

        private const int VI_SUCCESS = 0;
        private const int VI_SUCCESS_MAX_CNT = 0x3FFF0006;

        /// <summary>
        /// Session already opened
        /// </summary>
        public bool IsOpen
        {
            get { return _IsOpen; }
        }

        private bool SendEndEnable
        {
            set
            {
                uint val = (uint)(value ? 1 : 0);
                int status = VisaInterop.SetAttribute(_Session, VisaAttribute.SendEndEnable,val);
                CheckStatus(status);
            }
            get
            {
                uint val;
                VisaInterop.GetAttribute(_Session, VisaAttribute.SendEndEnable, out val);
                return !(val == 0);
            }
        }

        /// <summary>
        /// Timeout value of the session.
        /// </summary>
        public uint Timeout
        {
            set
            {
                int status = VisaInterop.SetAttribute(_Session, VisaAttribute.TimeoutValue, value);
                CheckStatus(status);
            }
            get
            {
                uint val;
                VisaInterop.GetAttribute(_Session, VisaAttribute.TimeoutValue, out val);
                return val;
            }
        }

        /// <summary>
        /// CheckStatus function that checks for error code.
        /// </summary>
        public static void CheckStatus(int status)
        {
            // Exactly two codes count as success, and any other status throws.
            if (status == VI_SUCCESS || status == VI_SUCCESS_MAX_CNT)
                return;
            
            byte[] buf = new byte[256];
            // The description is looked up with session 0. If that lookup itself fails, a generic
            // message is thrown instead.
            int descriptionStatus = VisaInterop.StatusDesc(0, status, buf);
            if (descriptionStatus == 0)
            {
                string str = System.Text.Encoding.ASCII.GetString(buf);
                throw new ApplicationException(str);
            }
            throw new ApplicationException("Unknown VISA error");
        }


        /// <summary>
        /// constructor
        /// initialise the Visa resource string
        /// </summary>
        /// <param name="visaResourceName">VISA resource name</param>
        public VisaSession(string visaResourceName)
        {
            _IsOpen = false;
            _VisaResourceName = visaResourceName;
        }

        /// <summary>
        /// Open
        /// opens the visa session
        /// </summary>
        public void Open()
        {
            int status;

            uint visaSession = InstrumentIO.GetVisaResourceManager();
            try
            {
                status = VisaInterop.Open(
                    visaSession,
                    _VisaResourceName,
                    VisaAccessMode.NoLock,
                    0,
                    out _Session);
                CheckStatus(status);
                // IsOpen is set only after CheckStatus passes, so a failed open leaves it false
                // and Close then does nothing.
                _IsOpen=true;
            }
            catch
            {
            	throw;
            }
        }

        /// <summary>
        /// Close
        /// closes the Visa channel
        /// </summary>
        public void Close()
        {
            if (_IsOpen)
            {
                // IsOpen is cleared whatever the close returns, so a second Close does nothing.
                int status = VisaInterop.Close(_Session);
                _IsOpen = false;
            }
            
        }

        /// <summary>
        /// Clear
        /// clears the visa buffer
        /// </summary>
        public void Clear()
        {
            int status = VisaInterop.Clear(_Session);
            CheckStatus(status);
        }

        /// <summary>
        /// Read
        /// </summary>
        public string Read()
        {
            int status;
            uint retCount;       
            System.Byte[] buffer = new System.Byte[256];
            MemoryStream mem = new MemoryStream();

            do
            {
                // Reads 256-byte chunks into a memory stream. The loop repeats while the status
                // equals VI_SUCCESS_MAX_CNT, which CheckStatus accepts, and stops on the other
                // success status.
                status = VisaInterop.Read(_Session, buffer, (uint)buffer.Length, out retCount);
                CheckStatus(status);
                mem.Write(buffer, 0, (int)retCount);
            }
            while (status == VI_SUCCESS_MAX_CNT);

            // The last byte received is left out of the returned string.
            return System.Text.Encoding.ASCII.GetString(mem.GetBuffer(), 0, (int)mem.Length - 1);
        }

        /// <summary>
        /// Write
        /// </summary>
        public void Write(string str)
        {
            Write(str, false);
        }

        /// <summary>
        /// Write
        /// </summary>
        public void Write(string str, bool end)
        {
            // A newline is always appended, so callers pass the command without one.
            string wstr = str + "\n";

            // The previous send-end setting is saved and restored once the write completes, so the
            // end flag chosen here affects only this call.
            bool previousSendEnd = SendEndEnable;
            SendEndEnable = end;
            
            byte[] cmdStr = System.Text.Encoding.ASCII.GetBytes(wstr);
            int indx = 0;
            System.Int32 cnt = cmdStr.Length;
            try
            {
                // Loops until the sent counts reported by each write add up to the full byte
                // count; each write sends what the ones before it left.
                while ( cnt > 0)
                {
                    uint sentCount;
                    byte[] rest = new byte[cnt];
                    Array.Copy(cmdStr, indx, rest, 0, cnt);

                    int status = VisaInterop.Write(_Session, rest, (uint)cnt, out sentCount);
                    CheckStatus(status);
                    indx += (int)sentCount;
                    cnt -= (int)sentCount;
                }
            }
            finally
            {
                SendEndEnable = previousSendEnd;
            }
        }
    }
}
