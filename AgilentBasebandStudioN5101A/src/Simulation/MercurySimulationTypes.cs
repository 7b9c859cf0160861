/*
 * Names the simulated board's U1 registers and the signal bundles passed each cycle between the
 * simulation model and the gasket.
 */
namespace Agilent.BasebandStudio.N5101A.Simulation
{
	public enum MercuryU1Register
	{
		AppSignal0FromU2,
		AppSignal1FromU2,
		AppSignal2FromU2,
		AppSignal3FromU2,
		AppSignal0ToU2,
		AppSignal1ToU2,
		AppSignal2ToU2,
		AppSignal3ToU2,
		Failsafe,
		RearPanelLed,
		BoardLed,
		TestRegister
	}
	
	/// <summary>
	/// Holds what the gasket sends in one cycle: register strobes, address and data, the stream-out
	/// request and fill count, the stream-in value with its valid flag, and the application
	/// outputs.
	/// </summary>
	public struct MercurySimFromGasket
	{
		public bool RegCmdR;
		public bool RegCmdW;
		public ushort RegDataAddr;
		public ulong RegDataIn;
		public bool StreamOutDrq;
		public int StreamOutFifoCount;
		public ulong StreamIn;
		public bool StreamInDav;
		public bool AppSignalOutput0;
		public bool AppSignalOutput1;
		public bool AppSignalOutput2;
		public bool AppSignalOutput3;
	}
	
	/// <summary>
	/// Holds what the model sends back: register read data, stream push, reset and pop controls,
	/// and the application inputs.
	/// </summary>
	public struct MercurySimToGasket
	{
		public ulong RegDataOut;
		public bool RegDataOutDav;
		public ulong StreamOut;
		public bool StreamOutPush;
		public bool StreamOutResetFifo;
		public bool StreamInPop;
		public bool AppSignalInput0;
		public bool AppSignalInput1;
		public bool AppSignalInput2;
		public bool AppSignalInput3;
	}
}
