/*
 * The session contract a card's driver implements. Flash, U2 register, app-signal wait and stream
 * operations come as Begin/End pairs (with Cancel where the operation can be cut short); LEDs, app
 * signals, the test register and the temperatures are properties.
 */
using System;

namespace Agilent.BasebandStudio.N5101A.Runtime
{
    /// <summary>
    /// Abstract base that a card's driver derives from; N5101ASession and N5101AFlashUtilityArea
    /// hold one and forward to it. The callers shown start each operation with its Begin method,
    /// pass null as asyncState, and at once hand the returned IAsyncResult to the matching End, so
    /// they block until the card has finished. Open and Close are passed through as they are, and
    /// no call order is checked here.
    /// </summary>
    public abstract class InternalN5101ASession
    {
        public abstract void Open();
        public abstract void Close();

        /// <summary>
        /// N5101AFlashUtilityArea reads its name field with flashOffsetInBytes 0x100000,
        /// numBytesToRead 32 and offset 0, so the 32 flash bytes land at the start of its array.
        /// </summary>
        public abstract IAsyncResult BeginReadFlash(UInt32 flashOffsetInBytes, UInt32 numBytesToRead, Byte[] bytes, UInt32 offset, object asyncState);
        public abstract IAsyncResult BeginWriteFlash(UInt32 flashOffsetInBytes, UInt32 numBytesToWrite, byte[] bytes, UInt32 offset, object asyncState);
        public abstract void EndReadFlash(IAsyncResult asyncResult);
        public abstract void EndWriteFlash(IAsyncResult asyncResult);
        public abstract double GetReadFlashProgress(IAsyncResult asyncResult);
        public abstract double GetWriteFlashProgress(IAsyncResult asyncResult);

        public abstract bool RearPanelLed { get; set; }
        public abstract bool BoardLed { get; set; }

        public abstract bool AppSignal0FromU2 { get; }
        public abstract bool AppSignal1FromU2 { get; }
        public abstract bool AppSignal2FromU2 { get; }
        public abstract bool AppSignal3FromU2 { get; }
        public abstract IAsyncResult BeginWaitForAppSignalFromU2(int whichAppSignal, object asyncState);
        public abstract void EndWaitForAppSignalFromU2(IAsyncResult asyncResult);
        public abstract void CancelWaitForAppSignalFromU2(IAsyncResult asyncResult);

        public abstract bool AppSignal0ToU2 { get; set; }
        public abstract bool AppSignal1ToU2 { get; set; }
        public abstract bool AppSignal2ToU2 { get; set; }
        public abstract bool AppSignal3ToU2 { get; set; }

        public abstract bool Failsafe { get; }
        public abstract UInt32 TestRegister { get; set; }
        public abstract int LocalTemperature { get; }
        public abstract int RemoteTemperature { get; }

        /// <summary>
        /// N5101ASession.ConfigureU2 reads the given length from its stream into a new array and
        /// passes that whole array here.
        /// </summary>
        public abstract void ConfigureU2(Byte[] bytes);

        /// <summary>
        /// N5101ASession calls the End method straight after the Begin, so a register read returns
        /// its 64-bit value only once the card has answered.
        /// </summary>
        public abstract IAsyncResult BeginReadU2Register(UInt16 address, object asyncState);
        public abstract IAsyncResult BeginWriteU2Register(UInt16 address, UInt64 value, object asyncState);
        public abstract UInt64 EndReadU2Register(IAsyncResult ar);
        public abstract void EndWriteU2Register(IAsyncResult asyncResult);
        public abstract void CancelReadU2Register(IAsyncResult asyncResult);
        public abstract void CancelWriteU2Register(IAsyncResult asyncResult);

        /// <summary>
        /// The stream calls take a buffer allocated here rather than a plain array, and give offset
        /// and count as int where the flash calls use UInt32.
        /// </summary>
        public abstract InternalStreamingBuffer AllocStreamingBuffer(int lengthInBytes);
        public abstract IAsyncResult BeginStreamFromU2(InternalStreamingBuffer buffer, int offset, int count, object asyncState);
        public abstract IAsyncResult BeginStreamToU2(InternalStreamingBuffer buffer, int offset, int count, object asyncState);
        public abstract void EndStreamFromU2(IAsyncResult asyncResult);
        public abstract void EndStreamToU2(IAsyncResult asyncResult);
        public abstract void CancelStreamFromU2(IAsyncResult asyncResult);
        public abstract void CancelStreamToU2(IAsyncResult asyncResult);
    }
}
