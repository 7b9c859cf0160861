/*
 * A serializable address that holds the remoting object URL of a published session; the same
 * string is also passed to the Address base.
 */
using System;

namespace Agilent.BasebandStudio.N5101A.Remote
{
    [Serializable()]
    public class RemoteMercuryAddress : Address
    {
        private string _ObjectUrl;

        public RemoteMercuryAddress(string objectUrl) : base(objectUrl)
        {
            _ObjectUrl = objectUrl;
        }

        public string ObjectUrl
        {
            get
            {
                return _ObjectUrl;
            }
        }
    }
}
