/*
 * What an explorer registered with N5101AExplorerServices does: append one InternalN5101AResource
 * per card it finds to the caller's list.
 */
using System.Collections;

namespace Agilent.BasebandStudio.N5101A.Runtime
{
    public interface InternalN5101AExplorer
    {
        void Discover(ArrayList resourceList);
    }
}
