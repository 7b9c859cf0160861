/*
 * Streaming buffer backed by a plain managed byte array, used by RemoteMercurySessionAdapter. The
 * data starts at index 0, so Offset is always 0 and Length is the array length. Free drops the
 * array.
 */
using System;

namespace Agilent.BasebandStudio.N5101A.Remote
{
    public class RemoteStreamingBuffer : Agilent.BasebandStudio.N5101A.Runtime.InternalStreamingBuffer
    {
        private byte[] _Bytes;

        public RemoteStreamingBuffer(int lengthInBytes)
        {
            // The checked cast makes a negative length, such as -1, throw OverflowException.
            _Bytes = new byte[checked((UInt32)lengthInBytes)];
        }

        public byte this[int index]
        {
            get
            {
                return _Bytes[index];
            }

            set
            {
                _Bytes[index] = value;
            }
        }

        public byte[] Bytes
        {
            get
            {
                return _Bytes;
            }
        }

        public bool IsAllocated
        {
            get
            {
                return _Bytes != null;
            }
        }

        public int Offset
        {
            get
            {
                return 0;
            }
        }

        public int Length
        {
            get
            {
                return _Bytes.Length;
            }
        }

        public void Free()
        {
            // After Free, IsAllocated is false and Bytes is null, so Length and the indexer throw
            // NullReferenceException.
            _Bytes = null;
        }
    }
}
