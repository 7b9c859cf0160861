/*
 * Describes one discovered session. The name, description and object URL come from a registry
 * snapshot taken at construction, and a property table exposes the assembly location, type name
 * and URL. CreateSession looks the session up again by name when called and wraps it in a
 * RemoteMercurySessionAdapter.
 */
using System;
using System.Collections;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A.Remote
{
    public class RemoteMercuryResource : InternalN5101AResource
    {
        string _Name;
        RemoteMercuryServices.SessionInfo _SessionInfo;
        RemoteMercuryAddress _Address;
        Hashtable _Properties;

        public RemoteMercuryResource(string name, RemoteMercuryServices.SessionInfo sessionInfo)
        {
            _Name = name;
            _SessionInfo = sessionInfo;
            _Address = new RemoteMercuryAddress(sessionInfo.ObjectUrl);
            _Properties = new Hashtable();

            // The three keys are fixed and distinct, so Hashtable.Add never sees a duplicate here.
            // A value that was missing from the registry is stored as null.
            _Properties.Add("Assembly Location", sessionInfo.AssemblyLocation);
            _Properties.Add("Type Name", sessionInfo.TypeName);
            _Properties.Add("Object URL", sessionInfo.ObjectUrl);
        }

        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public Address Address
        {
            get
            {
                return _Address;
            }
        }

        public string Description
        {
            get
            {
                return _SessionInfo.Description;
            }
        }

        public Hashtable Properties
        {
            get
            {
                return _Properties;
            }
        }

        public InternalN5101ASession CreateSession()
        {
            // GetSession returns the real object if this process registered the name; otherwise it
            // returns a remoting proxy built from the registry entry.
            RemoteMercurySession session = RemoteMercuryServices.GetSession(_Name);
            return new RemoteMercurySessionAdapter(session);
        }
    }
}
