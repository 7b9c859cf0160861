/*
 * The card's flash as seen through a session. Its utility area lies behind the first MiB of the
 * 1081344-byte flash: the card's name is stored as ASCII at offset 0x100000 and its bar code at
 * offset 0x100020, each in a 32-byte field that a zero byte ends when the text is shorter. Longer
 * texts are cut to 32 characters. Every read and write goes through the session's flash calls.
 */
using System;
using System.Text;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A
{
    public class N5101AFlash
    {
        private N5101AFlashUtilityArea _UtilityArea;

        public N5101AFlash(InternalN5101ASession session)
        {
            _UtilityArea = new N5101AFlashUtilityArea(session);
        }

        public N5101AFlashUtilityArea UtilityArea
        {
            get { return _UtilityArea; }
        }
    }

    public class N5101AFlashUtilityArea
    {
        private const UInt32 NameOffset = 0x100000;
        private const UInt32 BarCodeOffset = 0x100020;
        private const int FieldLength = 32;

        private InternalN5101ASession _Session;

        public N5101AFlashUtilityArea(InternalN5101ASession session)
        {
            _Session = session;
        }

        public string Name
        {
            get { return ReadField(NameOffset); }
            set { WriteField(NameOffset, value); }
        }

        public string BarCode
        {
            get { return ReadField(BarCodeOffset); }
            set { WriteField(BarCodeOffset, value); }
        }

        private string ReadField(UInt32 flashOffset)
        {
            byte[] bytes = new byte[FieldLength];
            _Session.EndReadFlash(_Session.BeginReadFlash(flashOffset, FieldLength, bytes, 0, null));

            int length = Array.IndexOf(bytes, (byte)0);
            return Encoding.ASCII.GetString(bytes, 0, (length < 0) ? FieldLength : length);
        }

        private void WriteField(UInt32 flashOffset, string text)
        {
            byte[] bytes = new byte[FieldLength];
            Encoding.ASCII.GetBytes(text, 0, Math.Min(text.Length, FieldLength), bytes, 0);
            _Session.EndWriteFlash(_Session.BeginWriteFlash(flashOffset, FieldLength, bytes, 0, null));
        }
    }
}
