/*
 * One-shot completion signal. The manual-reset event starts unsignalled, Done sets it, and
 * WaitForCompletion blocks until it is set. Because the event stays set, every wait after Done
 * returns at once.
 */
using System.Threading;

namespace Agilent.BasebandStudio.N5101A.Simulation
{
    //===============================================================================
    // Class representing an interface request to the Gasket. Used
    // to queue operations for the application thread to be processed
    // by the background thread (GasketSubsystem) in a synchronized manner
    //===============================================================================

    public class SandboxRequest
    {
        public SandboxRequest()
        {
            _Done = new ManualResetEvent(false);
        }

        ManualResetEvent _Done;

        public void Done()
        {
            _Done.Set();
        }

        public void WaitForCompletion()
        {
            _Done.WaitOne();
        }
    }
}
