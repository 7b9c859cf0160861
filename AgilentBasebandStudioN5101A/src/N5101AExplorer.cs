/*
 * Finds the cards on this machine by asking every explorer registered with
 * N5101AExplorerServices, each a fresh instance, and wrapping what they report as N5101AResources.
 * Find picks the card with a given address out of a new discovery.
 */
using System;
using System.Collections;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A
{
    public class N5101AExplorer
    {
        public static N5101AResourceList Discover()
        {
            ArrayList found = new ArrayList();
            foreach (Type explorerType in N5101AExplorerServices.GetRegisteredTypes())
            {
                ((InternalN5101AExplorer)Activator.CreateInstance(explorerType)).Discover(found);
            }

            N5101AResourceList list = new N5101AResourceList();
            foreach (InternalN5101AResource resource in found)
            {
                list.Add(new N5101AResource(resource));
            }
            return list;
        }

        /// <summary>
        /// Null when no card has that address.
        /// </summary>
        public static N5101AResource Find(Address address)
        {
            foreach (N5101AResource resource in Discover())
            {
                if (resource.Address.Equals(address))
                {
                    return resource;
                }
            }
            return null;
        }
    }
}
