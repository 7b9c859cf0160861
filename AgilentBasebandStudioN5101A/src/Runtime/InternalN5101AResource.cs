/*
 * One card as an explorer found it: its name, address and description, and the sessions it
 * opens to it.
 */
namespace Agilent.BasebandStudio.N5101A.Runtime
{
    public interface InternalN5101AResource
    {
        string Name { get; }
        Address Address { get; }
        string Description { get; }
        InternalN5101ASession CreateSession();
    }
}
