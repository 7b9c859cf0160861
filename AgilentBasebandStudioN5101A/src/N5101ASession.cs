/*
 * A session to one card, over the session its explorer's resource opened. U2 register accesses
 * run their Begin and End calls back to back, so each returns once the card has finished.
 */
using System;
using System.IO;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A
{
    public class N5101ASession
    {
        private InternalN5101ASession _Session;

        public N5101ASession(InternalN5101ASession session)
        {
            _Session = session;
        }

        public void Open()
        {
            _Session.Open();
        }

        public void Close()
        {
            _Session.Close();
        }

        public bool RearPanelLed
        {
            get { return _Session.RearPanelLed; }
            set { _Session.RearPanelLed = value; }
        }

        public UInt32 TestRegister
        {
            get { return _Session.TestRegister; }
            set { _Session.TestRegister = value; }
        }

        public bool AppSignal3ToU2
        {
            get { return _Session.AppSignal3ToU2; }
            set { _Session.AppSignal3ToU2 = value; }
        }

        public N5101AFlash Flash
        {
            get { return new N5101AFlash(_Session); }
        }

        /// <summary>
        /// Loads the first length bytes of the stream into U2.
        /// </summary>
        public void ConfigureU2(Stream bitstream, int length)
        {
            byte[] bytes = new byte[length];
            bitstream.Read(bytes, 0, length);
            _Session.ConfigureU2(bytes);
        }

        public void WriteU2Register(UInt16 address, UInt64 value)
        {
            _Session.EndWriteU2Register(_Session.BeginWriteU2Register(address, value, null));
        }

        public UInt64 ReadU2Register(UInt16 address)
        {
            return _Session.EndReadU2Register(_Session.BeginReadU2Register(address, null));
        }
    }
}
