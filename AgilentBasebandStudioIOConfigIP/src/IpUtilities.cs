/*
 * Checks whether a device at a network address replies by passing the address as an ANSI string to
 * a native routine and reading its one-byte result as a bool.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.BasebandStudio.IOConfig.IP
{
    public class IPUtilities
    {
        /// <summary>
        /// With BestFitMapping off, characters that have no ANSI equivalent are not swapped for
        /// look-alikes when the address is converted.
        /// </summary>
        [DllImport(@"ping-helper.dll", EntryPoint = "Ping", CharSet = CharSet.Ansi, BestFitMapping = false)]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool NativePing([MarshalAs(UnmanagedType.LPStr)] String address);

        /// <summary>
        /// Pings the given address
        /// </summary>
        /// <param name="address"></param>
        /// <returns>true if the address answered</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Ping(String address)
        {
            return NativePing(address);
        }
    }
}
