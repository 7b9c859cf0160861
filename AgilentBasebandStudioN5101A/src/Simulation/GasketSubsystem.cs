/*
 * Runs requests on one background worker thread while the calling thread waits. The constructor
 * starts the worker. The worker takes SandboxRequest objects one at a time from a queue guarded by
 * the queue's own lock, passes each to the subclass's CompleteRequest, and then marks it done.
 * InvokeRequest adds a request, wakes the worker and blocks until that request is done, so a
 * caller returns only after its own work has finished.
 */
using System.Collections;
using System.Threading;

namespace Agilent.BasebandStudio.N5101A.Simulation
{
    public abstract class GasketSubsystem
    {
        //
        // Subclass must implement the requests to be fulfilled
        //

        public abstract void CompleteRequest(SandboxRequest request);

        //
        // MercurySimGasket queues requests for the subsystem
        //

        Queue _Queue = new Queue();

        //
        // The thread that processes the requests
        //

        Thread _Thread;

        void SubsystemThread()
        {
            while (true)
            {
                SandboxRequest request;

                // Get a request from thread safe queue

                lock (_Queue)
                {
                    // Monitor.Wait gives up the lock while it waits, which lets InvokeRequest
                    // enqueue. InvokeRequest pulses only after an Enqueue, so the worker wakes
                    // with an item in the queue.
                    if (_Queue.Count == 0)
                    {
                        Monitor.Wait(_Queue);
                    }
                    request = (SandboxRequest)_Queue.Dequeue();
                }

                // Complete the request and notify the app thread

                CompleteRequest(request);
                // Done runs only after CompleteRequest returns, so the caller blocked in
                // WaitForCompletion resumes with the work finished.
                request.Done();
            }
        }

        public GasketSubsystem()
        {
            _Thread = new Thread(new ThreadStart(SubsystemThread));
            _Thread.IsBackground = true;
            _Thread.Start();
        }

        //
        // Callers of this method are the MercurySimGasket object which calls
        // from the app thread
        //

        public void InvokeRequest(SandboxRequest request)
        {
            //
            // Enqueue request and wait for it to be completed
            //

            lock (_Queue)
            {
                _Queue.Enqueue(request);
                Monitor.Pulse(_Queue);
            }

            // The wait sits outside the lock; waiting inside it would stop the worker from ever
            // dequeuing.
            request.WaitForCompletion();
        }
    }
}
