/*
 * An unchanging record that ties a published session's name and type GUID to the session object,
 * the TCP server channel that carries it, and the ObjRef produced when it was marshaled. Every
 * value is set in the constructor and exposed only through getters.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Tcp;

namespace Agilent.BasebandStudio.N5101A.Remote
{
    public class RemoteMercuryReference
    {
        private string _Name;
        private string _TypeGuid;
        private RemoteMercurySession _Session;
        private TcpServerChannel _Channel;
        private ObjRef _ObjRef;

        public RemoteMercuryReference(string name, string typeGuid, RemoteMercurySession session, TcpServerChannel channel, ObjRef objRef)
        {
            _Name = name;
            _TypeGuid = typeGuid;
            _Session = session;
            _Channel = channel;
            _ObjRef = objRef;
        }

        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public string TypeGuid
        {
            get
            {
                return _TypeGuid;
            }
        }

        public RemoteMercurySession Session
        {
            get
            {
                return _Session;
            }
        }

        public TcpServerChannel Channel
        {
            get
            {
                return _Channel;
            }
        }

        public ObjRef ObjRef
        {
            get
            {
                return _ObjRef;
            }
        }
    }
}
