/*
 * Feeds a request's buffer into the sandbox as 8-byte values. These pass through a 64-entry FIFO,
 * and NextClockCycle pops one value per cycle when Pop is set.
 */
namespace Agilent.BasebandStudio.N5101A.Simulation
{
	public class StreamInSubsystem : GasketSubsystem
	{
		
		private StreamInFifo _Fifo;
		
		
		public StreamInSubsystem()
		{
			_Fifo = new StreamInFifo(64);
		}
		
		public FromGasketToSandboxSignals NextClockCycle(FromSandboxToGasketSignals inputSignals)
		{
			FromGasketToSandboxSignals outputSignals;

			_Fifo.Dequeue(inputSignals.Pop, out outputSignals.Data, out outputSignals.DataAvailable);
			return outputSignals;
		}
		
		public override void CompleteRequest(SandboxRequest request)
		{
			StreamRequest streamRequest = (StreamRequest) request;
			// Bytes beyond a multiple of 8 are ignored, so a 20-byte request sends 2 values.
			int numValues = streamRequest.Count / 8;
			for (int i=0; i<numValues; i++)
			{
				_Fifo.Enqueue(streamRequest.RemoveValue());
			}
		}
		
		public struct FromGasketToSandboxSignals
		{
			public ulong Data;
			public bool DataAvailable;
		}

		public struct FromSandboxToGasketSignals
		{
			public bool Pop;
		}
		
	}
}
