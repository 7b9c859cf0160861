/*
 * An IAsyncResult for work that has already finished by the time the object is created. It always
 * reports completed and synchronous. Tag carries an optional result, such as a register value, to
 * the matching End call.
 */
using System;
using System.Threading;

namespace Agilent.BasebandStudio.N5101A.Remote
{
    public class RemoteAsyncResult : MarshalByRefObject, IAsyncResult
    {
        private object _AsyncState;
        private object _Tag;
        private WaitHandle _AsyncWaitHandle;
        

        public RemoteAsyncResult(object asyncState, object tag)
        {
            _AsyncState = asyncState;
            _Tag = tag;
        }

        public object AsyncState
        {
            get
            {
                return _AsyncState;
            }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                // The first call creates the event, already signalled, so waiting on it returns
                // at once; later calls return the same event.
                if (_AsyncWaitHandle == null)
                {
                    _AsyncWaitHandle = new ManualResetEvent(true);  // A signalled event
                }
                return _AsyncWaitHandle;
            }
        }

        public bool CompletedSynchronously
        {
            get
            {
                return true;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return true;
            }
        }

        public object Tag
        {
            get
            {
                return _Tag;
            }
        }
    }
}
