/*
 * Abstract session contract that can be used across processes. Because it derives from
 * MarshalByRefObject, clients in other processes hold a proxy, and every call runs in the process
 * that published the object. The lease override keeps the published object alive for as long as it
 * stays registered. Buffers that the server fills, in ReadFlash and StreamFromU2, are marked [In,
 * Out] so their contents are copied back into the caller's array across the remoting boundary.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;

namespace Agilent.BasebandStudio.N5101A.Remote
{
    public abstract class RemoteMercurySession : MarshalByRefObject
    {
        //
        // Infinite life
        //

        public override object InitializeLifetimeService()
        {
            // Lease settings can be changed only while the lease is in its Initial state. A zero
            // InitialLeaseTime means the lease never expires, so the object is not collected while
            // clients sit idle.
            ILease lease = (ILease)base.InitializeLifetimeService();

            if (lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.Zero;
            }

            return lease;
        }

        //
        // Abstract methods and properties
        //
        
        public abstract void Open();
        public abstract void Close();

        //

        public abstract void ReadFlash(UInt32 flashOffsetInBytes, UInt32 numBytesToRead, [In, Out] byte[] bytes, UInt32 offset);
        public abstract void WriteFlash(UInt32 flashOffsetInBytes, UInt32 numBytesToWrite, byte[] bytes, UInt32 offset);

        //

        public abstract bool RearPanelLed { get; set; }
        public abstract bool BoardLed { get; set; }

        public abstract bool AppSignal0FromU2 { get; }
        public abstract bool AppSignal1FromU2 { get; }
        public abstract bool AppSignal2FromU2 { get; }
        public abstract bool AppSignal3FromU2 { get; }
        public abstract void WaitForAppSignalFromU2(int whichAppSignal);

        public abstract bool AppSignal0ToU2 { get; set; }
        public abstract bool AppSignal1ToU2 { get; set; }
        public abstract bool AppSignal2ToU2 { get; set; }
        public abstract bool AppSignal3ToU2 { get; set; }

        public abstract bool Failsafe { get; }
        public abstract UInt32 TestRegister { get; set; }
        public abstract Int32 LocalTemperature { get; }
        public abstract Int32 RemoteTemperature { get; }

        //

        public abstract void ConfigureU2(byte[] bytes);
       
        public abstract UInt64 ReadU2Register(UInt16 address);
        public abstract void WriteU2Register(UInt16 address, UInt64 value);

        public abstract void StreamFromU2([In, Out] Byte[] buffer, int offset, int count);
        public abstract void StreamToU2(Byte[] buffer, int offset, int count);
    }
}
