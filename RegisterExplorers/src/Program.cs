namespace RegisterExplorers
{
    /// <summary>
    /// This class registers the Explorers with the N5101A Runtime
    /// </summary>
    class MainClass
    {
        /// <summary>
        /// Main entry point
        /// </summary>
        static void Main(string[] args)
        {
            //  Start by Unregistering all Explorers.
            Agilent.BasebandStudio.N5101A.Runtime.N5101AExplorerServices.UnregisterAll();

            //  Now Register the Required Explorers
            //  1. the PCI board
            Agilent.BasebandStudio.N5101A.Runtime.N5101AExplorerServices.Register(typeof(Agilent.BasebandStudio.N5101A.Pci.PciMercuryExplorer));

            //  2. the remote socket
            Agilent.BasebandStudio.N5101A.Runtime.N5101AExplorerServices.Register(typeof(Agilent.BasebandStudio.N5101A.Remote.RemoteMercuryExplorer));
        }
    }
}
