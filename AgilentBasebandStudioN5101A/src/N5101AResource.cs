/*
 * One card as discovery returns it: a resource with the card's name, description and address,
 * that opens N5101ASessions to the card. N5101AResourceList holds what discovery found.
 */
using Agilent.BasebandStudio.N5101A.Runtime;
using Agilent.BasebandStudio.Resources;

namespace Agilent.BasebandStudio.N5101A
{
    public class N5101AResource : AtomicResource
    {
        private InternalN5101AResource _Resource;

        public N5101AResource(InternalN5101AResource resource)
            : base(resource.Address)
        {
            _Resource = resource;
        }

        public string Name
        {
            get { return _Resource.Name; }
        }

        public string Description
        {
            get { return _Resource.Description; }
        }

        public N5101ASession CreateSession()
        {
            return new N5101ASession(_Resource.CreateSession());
        }
    }

    public class N5101AResourceList : ResourceList
    {
    }
}
