/*
 * Drains stream data out of the simulated sandbox. NextClockCycle passes the push, data and reset
 * flags to the FIFO and returns its request flag and fill count. CompleteRequest blocks until
 * Count/8 values have arrived, then writes them into the caller's buffer.
 */
namespace Agilent.BasebandStudio.N5101A.Simulation
{
	public class StreamOutSubsystem : GasketSubsystem
	{
		
		private StreamOutFifo _Fifo;
		
		public StreamOutSubsystem()
		{
			_Fifo = new StreamOutFifo();
		}
		
		public FromGasketToSandboxSignals NextClockCycle(FromSandboxToGasketSignals inputSignals)
		{         
			FromGasketToSandboxSignals outputSignals;
			
			_Fifo.Enqueue(inputSignals.Push, inputSignals.Data, inputSignals.ResetFifo, out outputSignals.DataRequest, out outputSignals.FifoCount);
			return outputSignals;
		}
		
		public override void CompleteRequest(SandboxRequest request)
		{
			StreamRequest streamRequest = (StreamRequest) request;
			int numValues = streamRequest.Count / 8;
			ulong[] values = _Fifo.Dequeue(numValues);
			foreach (ulong value in values)
			{
				streamRequest.AddValue(value);
			}
		}
		
		public struct FromGasketToSandboxSignals
		{
			public bool DataRequest;
			public int FifoCount;
		}

		public struct FromSandboxToGasketSignals
		{
			public ulong Data;
			public bool Push;
			public bool ResetFifo;
		}
		
	}
}
