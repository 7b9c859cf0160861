/*
 * Finds instruments by asking the VISA resource manager for every resource that matches "?*INSTR",
 * and returns them all as not yet classified. Discover wraps each address it finds in a
 * VisaDeviceResource and places it in the UnclarifiedVisaDevices list of a new
 * IOConfigVisaSources. Clarify then sorts those devices one at a time.
 */
using System;
using System.Text;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.IOConfig
{
    /// <summary>
    /// Class used to discover VISA sources.
    /// </summary>
    public class IOConfigVisaSourceExplorer
    {
        private static string BufferToString(byte[] buffer)
        {
            // The native call fills the buffer with a zero-terminated ASCII string, so only the
            // bytes before the first zero byte are decoded. The buffer must contain a zero,
            // because IndexOf returns -1 otherwise.
            int zero = Array.IndexOf(buffer, Convert.ToByte(0));
            return System.Text.Encoding.ASCII.GetString(buffer, 0, zero);
        }

        /// <summary>
        /// Method called to discover VISA devices.
        /// <param name="timeout"></param>
        /// </summary>
        private static ResourceList DiscoverVisaDevices(TimeSpan timeout)
        {
            int status;
            ResourceList resourceList = new ResourceList();

            uint sesnHandle = InstrumentIO.GetVisaResourceManager();

            try
            {
                uint findList;
                uint nFind;
                // One 256-byte buffer is reused for every resource name, and each call overwrites
                // it before it is decoded.
                byte[] deviceBuffer = new byte[256];

                // Find all VISA devices
                status = VisaInterop.FindRsrc(sesnHandle, "?*INSTR",
                    out findList, out nFind, deviceBuffer);
                VisaSession.CheckStatus(status);

                // viFindRsrc returns the first match together with the total count. For three
                // matches, the first name comes from this call and FindNext runs twice more for
                // the other two.
                if (nFind > 0)
                {
                    // Get the first entry.
                    resourceList.Add(new VisaDeviceResource(new VisaDeviceAddress(
                        BufferToString(deviceBuffer))));
                }
                // The finally block closes the find list even when a FindNext status makes
                // CheckStatus throw.
                try
                {
                    // Get the rest of the entries.
                    for (int i=1; i<nFind; i++)
                    {
                        status = VisaInterop.FindNext(findList, deviceBuffer);
                        VisaSession.CheckStatus(status);
                        resourceList.Add(new VisaDeviceResource(
                            new VisaDeviceAddress(BufferToString(
                                deviceBuffer))));
                    }
                }
                finally
                {
                    // Close the findList
                    VisaInterop.Close(findList);
                }
            }
            catch 
            {
                throw;
            }
            return resourceList;
        }

        /// <summary>
        /// Method called to discover sources.
        /// </summary>
        public static IOConfigVisaSources Discover(TimeSpan timeout)
        {
            // Find the visa devices
            ResourceList resources = DiscoverVisaDevices(timeout);
            // Create an empty IOConfigVisaSources
            IOConfigVisaSources sources = new IOConfigVisaSources();
            // Add the discovered sources to unclarified list in sources
            foreach(Resource resource in resources)
            {
                sources.UnclarifiedVisaDevices.Add(resource);
            }
            // Return the sources
            return sources;
        }
    }
}
