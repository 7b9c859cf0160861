/*
 * Base for anything a card can be paired with, exposing only a description of the item and of its
 * type; IOConfigN5101A.AddConfigurationWith accepts only the IOConfigN5101APeerSource subclass.
 */
namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Very similar to an N5101A, with the difference being that N5101A  
    /// must also not burden itself with Nsuite-specific info (that is, 
    /// it can be used stand-alone; but that is not the case for peers).
	/// </summary>
	public abstract class IOConfigN5101APeer
	{
        public abstract string Description { get; }

        public abstract string TypeDescription { get; }

        public IOConfigN5101APeer()
        {
        }
	}
}
