/*
 * Base contract for discovering N5101A cards and returning them as an array.
 */
namespace Agilent.BasebandStudio.IOConfig
{
	/// <summary>
	/// Summary description for IOConfigN5101AExplorer.
	/// </summary>
	public abstract class IOConfigN5101AExplorer
	{
		public IOConfigN5101AExplorer()
		{
		}

		public abstract IOConfigN5101A[] Discover();
	}
}
