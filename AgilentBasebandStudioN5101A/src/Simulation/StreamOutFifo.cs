/*
 * Hands values that the sandbox pushes on each clock cycle to a waiting reader. Dequeue records
 * how many values it still needs and waits. Enqueue accepts pushes and raises dataRequest only
 * while that demand is positive and fewer than 52 values are queued. It wakes the reader when the
 * demand reaches zero or the queue fills.
 */
using System;
using System.Collections;
using System.Threading;

namespace Agilent.BasebandStudio.N5101A.Simulation
{
	internal class StreamOutFifo
	{
		
		const int MaxQueueSize = 52;
		const int NumValuesToReadAhead = 25;
		
		private Queue _Queue;
		private int _NumValuesToEnqueue;
		
		public StreamOutFifo()
		{
			_Queue = new Queue();
			_NumValuesToEnqueue = 0;
		}
		
		public void Enqueue(bool push, ulong data, bool resetFifo, out bool dataRequest, out int fifoCount)
		{
			lock (this)
			{
				if (resetFifo)
				{
					_Queue.Clear();
				}
				else
				{
					if (push && (_NumValuesToEnqueue > 0) && (_Queue.Count < MaxQueueSize))
					{
						_Queue.Enqueue(data);
						_NumValuesToEnqueue--;
						if ((_NumValuesToEnqueue == 0) || (_Queue.Count == MaxQueueSize))
						{
							Monitor.Pulse(this);
						}
					}
				}
				
				dataRequest = (_NumValuesToEnqueue > 0) && (_Queue.Count < MaxQueueSize);
				fifoCount = _Queue.Count;
			}
		}
		
		public ulong[] Dequeue(int numValues)
		{
			ulong[] data = new ulong[numValues];
			
			lock (this)
			{
				int i = 0;
				int values = numValues;
				while (values > 0)
				{
					while (_Queue.Count > 0 && values > 0)
					{
						data[i] = (ulong) _Queue.Dequeue();
						i++;
						values--;
					}
					
					if (values > 0)
					{
						_NumValuesToEnqueue = values;
						// Releases the lock so Enqueue can run from the clock side.
						Monitor.Wait(this);
					}
				}
				
				// Opens a further demand of 25 without waiting for it, so the sandbox can push ahead.
				// The next Dequeue returns those values first.
				_NumValuesToEnqueue = NumValuesToReadAhead;
			}
			return data;            
		}

	}
}
