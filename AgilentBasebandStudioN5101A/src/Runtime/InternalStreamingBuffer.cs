/*
 * A buffer that a session streams to or from U2; its bytes are handed to the card.
 */
namespace Agilent.BasebandStudio.N5101A.Runtime
{
    public interface InternalStreamingBuffer
    {
        byte[] Bytes { get; }
    }
}
