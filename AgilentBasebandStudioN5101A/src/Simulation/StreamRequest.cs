/*
 * Treats a slice of a caller's byte array as a sequence of 64-bit values. The reader and writer
 * share one MemoryStream, so reads and writes advance the same position.
 */
using System.IO;

namespace Agilent.BasebandStudio.N5101A.Simulation
{
	public class StreamRequest : SandboxRequest
	{
		private int _Count;
		private BinaryReader _Reader;
		private BinaryWriter _Writer;
		
		public StreamRequest(byte[] buffer, int offset, int count)
		{
			_Count = count;
			MemoryStream ms = new MemoryStream(buffer, offset, count);
			_Reader = new BinaryReader(ms);
			_Writer = new BinaryWriter(ms);
		}

		public int Count
		{ 
			get { return _Count; } 
		}

		public void AddValue(ulong value)
		{
			_Writer.Write(value);
		}

		public ulong RemoveValue()
		{
			return _Reader.ReadUInt64();
		}
		
	}
}
