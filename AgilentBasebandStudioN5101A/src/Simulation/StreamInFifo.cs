/*
 * Holds up to size 64-bit values. Enqueue blocks while the queue is full, and each pop in Dequeue
 * pulses it to continue.
 */
using System.Collections;
using System.Threading;

namespace Agilent.BasebandStudio.N5101A.Simulation
{
	internal class StreamInFifo
	{

		private int _Size;
		private Queue _Queue;
		

		public StreamInFifo(int size)
		{
			_Size = size;
			_Queue = new Queue(size);
		}
		
		public void Enqueue(ulong data)
		{
			lock (_Queue)
			{
				if (_Queue.Count == _Size)
				{
					Monitor.Wait(_Queue);
				}

				_Queue.Enqueue(data);
			}
		}

		public void Dequeue(bool pop, out ulong data, out bool dataAvailable)
		{
			lock (_Queue)
			{
				if (pop)
				{
					if (_Queue.Count > 0)
					{
						data = (ulong) _Queue.Dequeue();
						Monitor.Pulse(_Queue);
					}
					else
					{
						data = 0;
					}
				}
				else
				{
					data = 0;
				}
				
				// Checked after the pop, so it tells whether another value is still waiting.
				dataAvailable = (_Queue.Count > 0);
			}
		}
		
	}
}
