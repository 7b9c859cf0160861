/*
 * Reads the session names listed in the registry and appends one RemoteMercuryResource per name to
 * the caller's list, without clearing the list first.
 */
using System.Collections;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A.Remote
{
    public class RemoteMercuryExplorer : InternalN5101AExplorer
    {
        public void Discover(ArrayList resourceList)
        {
            string[] sessions = RemoteMercuryServices.DiscoverSessions();

            foreach (string sessionName in sessions)
            {
                // GetSessionInfo throws if a subkey disappears between the listing and this read.
                RemoteMercuryServices.SessionInfo sessionInfo = RemoteMercuryServices.GetSessionInfo(sessionName);
                resourceList.Add(new RemoteMercuryResource(sessionName, sessionInfo));
            }
        }
    }
}
