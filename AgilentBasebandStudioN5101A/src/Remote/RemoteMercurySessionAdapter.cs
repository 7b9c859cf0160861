/*
 * Adapts a RemoteMercurySession to the InternalN5101ASession contract. Each Begin method does the
 * whole operation synchronously on the session and returns a RemoteAsyncResult that is already
 * complete. As a result, errors surface from Begin rather than End, and progress is always full.
 * End and Cancel methods have nothing left to do; only EndReadU2Register reads a result, which it
 * takes from Tag. Properties forward straight to the session.
 */
using System;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A.Remote
{
    public class RemoteMercurySessionAdapter : InternalN5101ASession
    {
        /// <summary>
        /// May be a remoting proxy or the in-process object, depending on what
        /// RemoteMercuryServices.GetSession returned; each member access is a call on it.
        /// </summary>
        private RemoteMercurySession _Session;

        public RemoteMercurySessionAdapter(RemoteMercurySession session)
        {
            _Session = session;
        }

        public override void Open()
        {
            _Session.Open();
        }

        public override void Close()
        {
            _Session.Close();
        }

        public override IAsyncResult BeginReadFlash(UInt32 flashOffsetInBytes, UInt32 numBytesToRead, Byte[] bytes, UInt32 offset, object asyncState)
        {
            // Blocks until the read finishes, so bytes are already filled when Begin returns;
            // asyncState is passed back only through the result.
            _Session.ReadFlash(flashOffsetInBytes, numBytesToRead, bytes, offset);
            return new RemoteAsyncResult(asyncState, null);
        }

        public override IAsyncResult BeginWriteFlash(UInt32 flashOffsetInBytes, UInt32 numBytesToWrite, byte[] bytes, UInt32 offset, object asyncState)
        {
            _Session.WriteFlash(flashOffsetInBytes, numBytesToWrite, bytes, offset);
            return new RemoteAsyncResult(asyncState, null);
        }

        /// <summary>
        /// The work finished inside BeginReadFlash, so there is nothing to collect here.
        /// </summary>
        public override void EndReadFlash(IAsyncResult asyncResult)
        {
        }

        public override void EndWriteFlash(IAsyncResult asyncResult)
        {
        }

        public override double GetReadFlashProgress(IAsyncResult asyncResult)
        {
            // Operation is always complete
            return 1.0;
        }

        public override double GetWriteFlashProgress(IAsyncResult asyncResult)
        {
            // Operation is always complete
            return 1.0;
        }

        public override bool RearPanelLed
        {
            get
            {
                return _Session.RearPanelLed;
            }
            set
            {
                _Session.RearPanelLed = value;
            }
        }

        public override bool BoardLed
        {
            get
            {
                return _Session.BoardLed;
            }
            set
            {
                _Session.BoardLed = value;
            }
        }

        public override bool AppSignal0FromU2
        {
            get
            {
                return _Session.AppSignal0FromU2;
            }
        }

        public override bool AppSignal1FromU2
        {
            get
            {
                return _Session.AppSignal1FromU2;
            }
        }

        public override bool AppSignal2FromU2
        {
            get
            {
                return _Session.AppSignal2FromU2;
            }
        }

        public override bool AppSignal3FromU2
        {
            get
            {
                return _Session.AppSignal3FromU2;
            }
        }

        /// <summary>
        /// Blocks the caller until the remote wait returns. By the time the result exists, the wait
        /// is over, which is why Cancel has nothing to interrupt.
        /// </summary>
        public override IAsyncResult BeginWaitForAppSignalFromU2(int whichAppSignal, object asyncState)
        {
            _Session.WaitForAppSignalFromU2(whichAppSignal);
            return new RemoteAsyncResult(asyncState, null);
        }

        public override void EndWaitForAppSignalFromU2(IAsyncResult asyncResult)
        {
        }

        public override void CancelWaitForAppSignalFromU2(IAsyncResult asyncResult)
        {
        }

        public override bool AppSignal0ToU2
        {
            get
            {
                return _Session.AppSignal0ToU2;
            }
            set
            {
                _Session.AppSignal0ToU2 = value;
            }
        }

        public override bool AppSignal1ToU2
        {
            get
            {
                return _Session.AppSignal1ToU2;
            }
            set
            {
                _Session.AppSignal1ToU2 = value;
            }
        }

        public override bool AppSignal2ToU2
        {
            get
            {
                return _Session.AppSignal2ToU2;
            }
            set
            {
                _Session.AppSignal2ToU2 = value;
            }
        }

        public override bool AppSignal3ToU2
        {
            get
            {
                return _Session.AppSignal3ToU2;
            }
            set
            {
                _Session.AppSignal3ToU2 = value;
            }
        }

        public override bool Failsafe
        {
            get
            {
                return _Session.Failsafe;
            }
        }

        public override UInt32 TestRegister
        {
            get
            {
                return _Session.TestRegister;
            }
            set
            {
                _Session.TestRegister = value;
            }
        }

        public override int LocalTemperature
        {
            get
            {
                return _Session.LocalTemperature;
            }
        }

        public override int RemoteTemperature
        {
            get
            {
                return _Session.RemoteTemperature;
            }
        }

        public override void ConfigureU2(Byte[] bytes)
        {
            _Session.ConfigureU2(bytes);
        }

        public override IAsyncResult BeginReadU2Register(UInt16 address, object asyncState)
        {
            // The value is boxed into Tag, and EndReadU2Register unboxes it.
            UInt64 value = _Session.ReadU2Register(address);
            return new RemoteAsyncResult(asyncState, value);
        }

        public override IAsyncResult BeginWriteU2Register(UInt16 address, UInt64 value, object asyncState)
        {
            _Session.WriteU2Register(address, value);
            return new RemoteAsyncResult(asyncState, null);
        }

        public override UInt64 EndReadU2Register(IAsyncResult ar)
        {
            // ar must be the object returned by BeginReadU2Register. Any other IAsyncResult type
            // fails the cast, and a RemoteAsyncResult with a null Tag, like those from the other
            // Begin methods, throws when unboxed.
            RemoteAsyncResult remoteAsyncResult = (RemoteAsyncResult)ar;
            return (UInt64)remoteAsyncResult.Tag;
        }

        public override void EndWriteU2Register(IAsyncResult asyncResult)
        {
        }

        public override void CancelReadU2Register(IAsyncResult asyncResult)
        {
        }

        public override void CancelWriteU2Register(IAsyncResult asyncResult)
        {
        }

        /// <summary>
        /// The buffer is a plain managed array, so streaming passes buffer.Bytes to the session
        /// directly.
        /// </summary>
        public override InternalStreamingBuffer AllocStreamingBuffer(int lengthInBytes)
        {
            return new RemoteStreamingBuffer(lengthInBytes);
        }

        public override IAsyncResult BeginStreamFromU2(InternalStreamingBuffer buffer, int offset, int count, object asyncState)
        {
            // The whole backing array is passed, along with offset and count. For a
            // RemoteStreamingBuffer, whose Offset is 0, the caller's offset indexes Bytes
            // directly.
            _Session.StreamFromU2(buffer.Bytes, offset, count);
            return new RemoteAsyncResult(asyncState, null);
        }

        public override IAsyncResult BeginStreamToU2(InternalStreamingBuffer buffer, int offset, int count, object asyncState)
        {
            _Session.StreamToU2(buffer.Bytes, offset, count);
            return new RemoteAsyncResult(asyncState, null);
        }

        /// <summary>
        /// Streaming finished inside the Begin call, so End and Cancel have no work left.
        /// </summary>
        public override void EndStreamFromU2(IAsyncResult asyncResult)
        {
        }

        public override void EndStreamToU2(IAsyncResult asyncResult)
        {
        }

        public override void CancelStreamFromU2(IAsyncResult asyncResult)
        {
        }

        public override void CancelStreamToU2(IAsyncResult asyncResult)
        {
        }
    }
}
