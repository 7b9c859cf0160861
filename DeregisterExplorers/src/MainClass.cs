/*
 * Entry point ignores its arguments and makes one runtime deregistration call.
 */
using Agilent.BasebandStudio.N5101A.Runtime;

namespace DeregisterExplorers
{
    class MainClass
    {
        static void Main(string[] args)
        {
            N5101AExplorerServices.UnregisterAll();
        }
    }
}
